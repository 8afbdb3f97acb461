#!/usr/bin/env bash
# Starts the game: the server stand-in on 127.0.0.1:8765 (kept running for later starts, unless
# one already answers there), a build when a source is newer than the programs, then the start
# program pointed at the server. Arguments go on to the start program.
set -euo pipefail
repo=$(cd "$(dirname "$0")" && pwd)
port=${GAME_SERVER_PORT:-8765}
url=http://127.0.0.1:$port/
host=$repo/host/bin/Debug/net10.0/Host.dll
server=$repo/stubs/GameServer/bin/Debug/net10.0/GameServer.dll
log=/tmp/gameserver-$port.log
stamp=$repo/host/bin/built.stamp

if [ ! -f "$host" ] || [ ! -f "$server" ] || [ ! -f "$stamp" ] || [ -n "$(find "$repo/src" "$repo/stubs" \
    "$repo/host" \( -name bin -o -name obj \) -prune -o \( -name '*.cs' -o -name '*.csproj' \) \
    -newer "$stamp" -print -quit)" ]; then
    dotnet build -nologo -v q -clp:NoSummary "$repo/host/Host.csproj" </dev/null >&2
    dotnet build -nologo -v q -clp:NoSummary "$repo/stubs/GameServer/GameServer.csproj" </dev/null >&2
    touch "$stamp"
fi

answers() {
    curl -s -o /dev/null -m 2 -d uid=0 "${url}single/get_server_list"
}

if ! answers; then
    setsid nohup dotnet "$server" --port "$port" </dev/null >"$log" 2>&1 &
    pid=$!
    for _ in $(seq 50); do
        answers && break
        sleep 0.2
    done
    echo "game server (process $pid) on $url; log and verification codes: $log" >&2
fi

exec dotnet "$host" --server "$url" "$@"
