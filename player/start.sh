#!/usr/bin/env bash
# The start: builds the game, starts the stats stand-in unless one answers, then runs the player on this terminal.
set -e
cd "$(dirname "$0")/.."
dotnet build player/Player.csproj -nologo -v q > /tmp/seabattle-build.log || { cat /tmp/seabattle-build.log; exit 1; }
dotnet build stubs/BattleStats/BattleStats.csproj -nologo -v q > /tmp/seabattle-build.log || { cat /tmp/seabattle-build.log; exit 1; }
export WWW_HOSTS="${WWW_HOSTS:-battle-stats.example=127.0.0.1:5080}"
port="${WWW_HOSTS##*:}"
if ! (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
	nohup dotnet stubs/BattleStats/bin/Debug/net10.0/BattleStats.dll "$port" > /tmp/battle-stats.log 2>&1 &
	for i in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
fi
exec dotnet player/bin/Debug/net10.0/player.dll
