#!/usr/bin/env bash
# ./run.sh test            installs what is missing, builds and runs all tests
# ./run.sh start [seconds] starts the stand-in server in the background, then the Player
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || [ ! -d /usr/lib/mono/4.8-api ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel >/dev/null
fi
HOSTS="127.0.0.1 api.service.example resource.service.example live.service.example media.example"
grep -qxF "$HOSTS" /etc/hosts || echo "$HOSTS" >> /etc/hosts
case "$1" in
test)
    dotnet test tests/Tests.csproj ;;
start)
    dotnet build Player/Player.csproj -v q -nologo
    dotnet build stubs/Server/Server.csproj -v q -nologo
    mono stubs/Server/bin/Debug/net48/Server.exe server-data &
    trap 'kill $!' EXIT
    sleep 2
    mono Player/bin/Debug/net48/Player.exe $2 ;;
*)
    echo "usage: ./run.sh test | start [seconds]"; exit 2 ;;
esac
