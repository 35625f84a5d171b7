#!/usr/bin/env bash
# Starts the game: builds it, starts the game server stand-in on a free loopback port, then runs the
# game host with the commands read from standard input (one a line); stops the server at the end.
# Usage: bash start.sh [--data DIR (default ./data)] [--lang SystemLanguage (default English)] [--port N]
#   [--candy N (the server gives new accounts N candy)] [--notice N (the server's notice code, 1 or 2)]
# Example: printf 'wait 2\ntap LogIn ConncetButtonPress\nwait 3\nshow\n' | bash start.sh
set -e
cd "$(dirname "$0")"
data=./data
lang=English
port=
server_options=()
while [ $# -gt 0 ]; do
	case "$1" in
		--data) data=$2; shift 2 ;;
		--lang) lang=$2; shift 2 ;;
		--port) port=$2; shift 2 ;;
		--candy|--notice) server_options+=("$1" "$2"); shift 2 ;;
		*) echo "usage: bash start.sh [--data DIR] [--lang LANGUAGE] [--port N] [--candy N] [--notice N]" >&2; exit 2 ;;
	esac
done

log=$(mktemp)
for project in Game.csproj stubs/GameServer/GameServer.csproj; do
	if ! dotnet build -c Release -v q -nologo "$project" >"$log" 2>&1; then
		cat "$log" >&2; rm -f "$log"; exit 1
	fi
done
rm -f "$log"

if [ -z "$port" ]; then
	port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])' 2>/dev/null || echo 18080)
fi
url="http://127.0.0.1:$port/"

# One data folder is one device with its account on the server: the server keeps it in server.json there.
mkdir -p "$data"
dotnet stubs/GameServer/bin/Release/net10.0/GameServer.dll --url "$url" --save "$data/server.json" "${server_options[@]}" >&2 &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null || true' EXIT

# Waits until the server accepts connections (at most about 10 s).
for _ in $(seq 100); do
	if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
	if ! kill -0 $server 2>/dev/null; then echo "the game server did not start" >&2; exit 1; fi
	sleep 0.1
done

dotnet bin/Release/net10.0/Game.dll --url "$url" --data "$data" --lang "$lang"
