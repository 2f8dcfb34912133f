#!/usr/bin/env bash
# The start command: builds if needed, starts stubs/Server, runs the player against it, and stops the
# server when the player ends. PORT picks the server's port (default 8765); the script's arguments
# (--client-version V, --res-version N) go on to the server.
cd "$(dirname "$0")/.." || exit 1
if [ ! -f player/bin/Debug/net48/player.exe ] || [ ! -f stubs/Server/bin/Debug/net48/Server.exe ]; then
    dotnet build DalreNo.sln -v q || exit 1
fi
port=${PORT:-8765}
# The server runs until its input closes, which happens when this script ends.
exec 3>&1
coproc SERVER { mono stubs/Server/bin/Debug/net48/Server.exe --port "$port" --lua DalreNo/Lua "$@" >&3 2>&3; }
for _ in $(seq 50); do
    curl -s -o /dev/null "http://127.0.0.1:$port/dalreno/appversion/update.dalreno.json.txt" && break
    sleep 0.2
done
DALRENO_SERVER="http://127.0.0.1:$port" MONO_IOMAP=all mono player/bin/Debug/net48/player.exe
