#!/usr/bin/env bash
# Starts the game with the server stand-in: the server in the background (its lines go to
# $GAME_DATA/server.log), then the player on this terminal; the server stops when the player ends.
set -e
cd "$(dirname "$0")"
dotnet build stubs/GameServer -nologo -v q
dotnet build player -nologo -v q
export GAME_SERVER_PORT=${GAME_SERVER_PORT:-8080} GAME_DATA=${GAME_DATA:-data}
export GAME_HOSTS=api.gameserver.example=127.0.0.1:$GAME_SERVER_PORT
mkdir -p "$GAME_DATA"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll > "$GAME_DATA/server.log" 2>&1 &
trap "kill $!" EXIT
until grep -q "^listening" "$GAME_DATA/server.log"; do
    kill -0 $! 2>/dev/null || { cat "$GAME_DATA/server.log"; exit 1; }
    sleep 0.2
done
dotnet player/bin/Debug/net10.0/Player.dll
