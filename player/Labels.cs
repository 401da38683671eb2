// The inspector's texts: g.label (every LabelId key in English then Russian), g.WarningShots, Sc_21.sBuys.
using System;
using System.Collections.Generic;

/// <summary>
/// Every LabelId member needs an entry here; All() looks each one up, and a missing key throws
/// KeyNotFoundException.
/// </summary>
static class Labels {
	/// <summary>
	/// Each array is English then Russian, so All() puts the texts of the member at position k at
	/// 2k and 2k+1.
	/// </summary>
	static readonly Dictionary<LabelId, string[]> text = new Dictionary<LabelId, string[]> {
		{ LabelId.Arsenal, new[] { "Arsenal", "Арсенал" } },
		{ LabelId.Attack, new[] { "Attack", "Атака" } },
		{ LabelId.Attention, new[] { "Attention!", "Внимание!" } },
		{ LabelId.Auto, new[] { "Auto", "Авто" } },
		{ LabelId.BreakingNews, new[] { "Breaking news", "Последние новости" } },
		{ LabelId.Classic, new[] { "Classic", "Классика" } },
		{ LabelId.Comments, new[] { "Comments", "Комментарии" } },
		{ LabelId.CurrentData, new[] { "Rules", "Правила" } },
		{ LabelId.Defeat, new[] { "Defeat", "Поражение" } },
		{ LabelId.Duel, new[] { "Duel", "Дуэль" } },
		{ LabelId.EnemyMove, new[] { "Enemy's move", "Ход противника" } },
		{ LabelId.EnemySunk, new[] { "Enemy ship sunk!", "Корабль противника потоплен!" } },
		{ LabelId.ForPrivateGame, new[] { "for a private game", "для игры с другом" } },
		{ LabelId.GameMode, new[] { "Game mode", "Режим игры" } },
		{ LabelId.InSettings, new[] { "Choose the mode", "Выберите режим" } },
		{ LabelId.InSettings1, new[] { "Classic: ten ships on a 10x10 board", "Классика: десять кораблей на поле 10х10" } },
		{ LabelId.InSettings2, new[] { "Duel: one ship, missiles and moves", "Дуэль: один корабль, ракеты и манёвры" } },
		{ LabelId.InSettings3, new[] { "Every shot costs a shot from the Arsenal", "Каждый выстрел стоит выстрела из Арсенала" } },
		{ LabelId.InSettings4, new[] { "Comments can be turned off in Options", "Комментарии отключаются в Настройках" } },
		{ LabelId.InSettingsTU1, new[] { "Tutorial: play for free with a password", "Обучение: игра бесплатно, с паролем" } },
		{ LabelId.InSettingsTU2, new[] { "Tournament: your results go to the rating", "Турнир: результаты идут в рейтинг" } },
		{ LabelId.InSettingsTU3, new[] { "Join the community (tap here)", "Вступайте в сообщество (нажмите)" } },
		{ LabelId.Leaderboard, new[] { "Leaderboard", "Таблица лидеров" } },
		{ LabelId.LeaveBattle, new[] { "Leave the battle? It counts as a defeat.", "Покинуть бой? Это засчитается как поражение." } },
		{ LabelId.Move10sec, new[] { "Move your ship! 10 sec", "Переместите корабль! 10 сек" } },
		{ LabelId.Music, new[] { "Music", "Музыка" } },
		{ LabelId.News, new[] { "News", "Новости" } },
		{ LabelId.No, new[] { "No", "Нет" } },
		{ LabelId.NoConnection, new[] { "No connection to the server", "Нет связи с сервером" } },
		{ LabelId.NoPassInTournament, new[] { "No password in the tournament", "В турнире без пароля" } },
		{ LabelId.NumberOfShots, new[] { "Shots", "Выстрелы" } },
		{ LabelId.Password, new[] { "Password", "Пароль" } },
		{ LabelId.PersonalMessage, new[] { "Personal message", "Личное сообщение" } },
		{ LabelId.PlaceShip, new[] { "Place your ship in the zone", "Поставьте корабль в зону" } },
		{ LabelId.Play, new[] { "Play", "Играть" } },
		{ LabelId.PleaseWait, new[] { "Please wait...", "Подождите..." } },
		{ LabelId.Ready, new[] { "Ready!", "Готово!" } },
		{ LabelId.Searching, new[] { "Searching for an opponent...", "Поиск соперника..." } },
		{ LabelId.ShipsCollided, new[] { "Ships collided!", "Корабли столкнулись!" } },
		{ LabelId.ShotTimer, new[] { "Timer", "Таймер" } },
		{ LabelId.Shut10sec, new[] { "Shoot! 10 sec", "Стреляйте! 10 сек" } },
		{ LabelId.Sounds, new[] { "Sounds", "Звуки" } },
		{ LabelId.TemporarilyUnavailable, new[] { "Temporarily unavailable", "Временно недоступно" } },
		{ LabelId.Top100, new[] { "Top 100", "Топ 100" } },
		{ LabelId.Tournament, new[] { "Tournament", "Турнир" } },
		{ LabelId.Tutorial, new[] { "Tutorial", "Обучение" } },
		{ LabelId.Victory, new[] { "Victory", "Победа" } },
		{ LabelId.WGameTime, new[] { "Battle time", "Время боя" } },
		{ LabelId.WShots, new[] { "Shots in battle", "Выстрелов в бою" } },
		{ LabelId.WTotalGames, new[] { "Total battles", "Всего боёв" } },
		{ LabelId.WTotalShots, new[] { "Total shots", "Всего выстрелов" } },
		{ LabelId.WWins, new[] { "Victories", "Побед" } },
		{ LabelId.Yes, new[] { "Yes", "Да" } },
		{ LabelId.YouSunk, new[] { "Your ship is sunk!", "Ваш корабль потоплен!" } },
	};

	/// <summary>
	/// Walks the enum in declaration order, not the dictionary's order: Arsenal gives 0 and 1,
	/// Attack gives 2 and 3.
	/// </summary>
	public static string[] All() {
		var all = new List<string>();
		foreach (LabelId k in Enum.GetValues(typeof(LabelId))) all.AddRange(text[k]);
		return all.ToArray();
	}

	/// <summary>
	/// Unlike Buys, the three English messages come first and the three Russian ones after, so a
	/// new message goes into both halves at the same place.
	/// </summary>
	public static readonly string[] WarningShots = {
		"You have no shots left. Buy shots in the Arsenal.", "You have few shots left. Buy shots in the Arsenal?", "Your shots ran out: the battle is lost.",
		"У вас нет выстрелов. Купите выстрелы в Арсенале.", "У вас мало выстрелов. Купить выстрелы в Арсенале?", "Выстрелы закончились: бой проигран.",
	};

	/// <summary>
	/// Pairs of English then Russian for Sc_21's five buttons, read as sBuys[2*i+g.lang]; button 2
	/// with g.lang 1 takes "2000 выстрелов".
	/// </summary>
	public static readonly string[] Buys = {
		"200 shots", "200 выстрелов", "1000 shots", "1000 выстрелов", "2000 shots", "2000 выстрелов",
		"3000 shots", "3000 выстрелов", "5000 shots", "5000 выстрелов",
	};
}
