// The inspector's texts: g.label (every lala key in English then Russian), g.WarningShots, Sc_21.sBuys.
using System;
using System.Collections.Generic;

static class Labels {
	static readonly Dictionary<lala, string[]> text = new Dictionary<lala, string[]> {
		{ lala.Arsenal, new[] { "Arsenal", "Арсенал" } },
		{ lala.Attack, new[] { "Attack", "Атака" } },
		{ lala.Attention, new[] { "Attention!", "Внимание!" } },
		{ lala.Auto, new[] { "Auto", "Авто" } },
		{ lala.BreakingNews, new[] { "Breaking news", "Последние новости" } },
		{ lala.Classic, new[] { "Classic", "Классика" } },
		{ lala.Comments, new[] { "Comments", "Комментарии" } },
		{ lala.CurrentData, new[] { "Rules", "Правила" } },
		{ lala.Defeat, new[] { "Defeat", "Поражение" } },
		{ lala.Duel, new[] { "Duel", "Дуэль" } },
		{ lala.EnemyMove, new[] { "Enemy's move", "Ход противника" } },
		{ lala.EnemySunk, new[] { "Enemy ship sunk!", "Корабль противника потоплен!" } },
		{ lala.ForPrivateGame, new[] { "for a private game", "для игры с другом" } },
		{ lala.GameMode, new[] { "Game mode", "Режим игры" } },
		{ lala.InSettings, new[] { "Choose the mode", "Выберите режим" } },
		{ lala.InSettings1, new[] { "Classic: ten ships on a 10x10 board", "Классика: десять кораблей на поле 10х10" } },
		{ lala.InSettings2, new[] { "Duel: one ship, missiles and moves", "Дуэль: один корабль, ракеты и манёвры" } },
		{ lala.InSettings3, new[] { "Every shot costs a shot from the Arsenal", "Каждый выстрел стоит выстрела из Арсенала" } },
		{ lala.InSettings4, new[] { "Comments can be turned off in Options", "Комментарии отключаются в Настройках" } },
		{ lala.InSettingsTU1, new[] { "Tutorial: play for free with a password", "Обучение: игра бесплатно, с паролем" } },
		{ lala.InSettingsTU2, new[] { "Tournament: your results go to the rating", "Турнир: результаты идут в рейтинг" } },
		{ lala.InSettingsTU3, new[] { "Join the community (tap here)", "Вступайте в сообщество (нажмите)" } },
		{ lala.Leaderboard, new[] { "Leaderboard", "Таблица лидеров" } },
		{ lala.LeaveBattle, new[] { "Leave the battle? It counts as a defeat.", "Покинуть бой? Это засчитается как поражение." } },
		{ lala.Move10sec, new[] { "Move your ship! 10 sec", "Переместите корабль! 10 сек" } },
		{ lala.Music, new[] { "Music", "Музыка" } },
		{ lala.News, new[] { "News", "Новости" } },
		{ lala.No, new[] { "No", "Нет" } },
		{ lala.NoConnection, new[] { "No connection to the server", "Нет связи с сервером" } },
		{ lala.NoPassInTournament, new[] { "No password in the tournament", "В турнире без пароля" } },
		{ lala.NumberOfShots, new[] { "Shots", "Выстрелы" } },
		{ lala.Password, new[] { "Password", "Пароль" } },
		{ lala.PersonalMessage, new[] { "Personal message", "Личное сообщение" } },
		{ lala.PlaceShip, new[] { "Place your ship in the zone", "Поставьте корабль в зону" } },
		{ lala.Play, new[] { "Play", "Играть" } },
		{ lala.PleaseWait, new[] { "Please wait...", "Подождите..." } },
		{ lala.Ready, new[] { "Ready!", "Готово!" } },
		{ lala.Searching, new[] { "Searching for an opponent...", "Поиск соперника..." } },
		{ lala.ShipsCollided, new[] { "Ships collided!", "Корабли столкнулись!" } },
		{ lala.ShotTimer, new[] { "Timer", "Таймер" } },
		{ lala.Shut10sec, new[] { "Shoot! 10 sec", "Стреляйте! 10 сек" } },
		{ lala.Sounds, new[] { "Sounds", "Звуки" } },
		{ lala.TemporarilyUnavailable, new[] { "Temporarily unavailable", "Временно недоступно" } },
		{ lala.Top100, new[] { "Top 100", "Топ 100" } },
		{ lala.Tournament, new[] { "Tournament", "Турнир" } },
		{ lala.Tutorial, new[] { "Tutorial", "Обучение" } },
		{ lala.Victory, new[] { "Victory", "Победа" } },
		{ lala.WGameTime, new[] { "Battle time", "Время боя" } },
		{ lala.WShots, new[] { "Shots in battle", "Выстрелов в бою" } },
		{ lala.WTotalGames, new[] { "Total battles", "Всего боёв" } },
		{ lala.WTotalShots, new[] { "Total shots", "Всего выстрелов" } },
		{ lala.WWins, new[] { "Victories", "Побед" } },
		{ lala.Yes, new[] { "Yes", "Да" } },
		{ lala.YouSunk, new[] { "Your ship is sunk!", "Ваш корабль потоплен!" } },
	};

	public static string[] All() {
		var all = new List<string>();
		foreach (lala k in Enum.GetValues(typeof(lala))) all.AddRange(text[k]);
		return all.ToArray();
	}

	public static readonly string[] WarningShots = {
		"You have no shots left. Buy shots in the Arsenal.", "You have few shots left. Buy shots in the Arsenal?", "Your shots ran out: the battle is lost.",
		"У вас нет выстрелов. Купите выстрелы в Арсенале.", "У вас мало выстрелов. Купить выстрелы в Арсенале?", "Выстрелы закончились: бой проигран.",
	};

	public static readonly string[] Buys = {
		"200 shots", "200 выстрелов", "1000 shots", "1000 выстрелов", "2000 shots", "2000 выстрелов",
		"3000 shots", "3000 выстрелов", "5000 shots", "5000 выстрелов",
	};
}
