#!/usr/bin/env bash
# The start: builds the game, starts the stand-in server and asset host on a loopback port, and runs the Player
# with http_proxy pointing at it (the game's URLs stay as written). Input: one action a line (verbs: see README.md).
# Usage: bash play.sh [DATA_DIR]   (default: ./playerdata; the server keeps its state in DATA_DIR/server)
set -euo pipefail
cd "$(dirname "$0")"
data="$(realpath -m "${1:-playerdata}")"
mkdir -p "$data/server"
dotnet build -v q -nologo stubs/Player/Player.csproj >&2
dotnet build -v q -nologo stubs/GameServer/GameServer.csproj >&2
port="${PORT:-18080}"
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$port" "$data/server" >"$data/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do grep -q listening "$data/server.log" 2>/dev/null && break; sleep 0.1; done
export http_proxy="http://127.0.0.1:$port"
mono stubs/Player/bin/Debug/net48/Player.exe "$data"
