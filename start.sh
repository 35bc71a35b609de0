#!/usr/bin/env bash
# Starts the app as README says: builds, starts the app server stand-in (127.0.0.1:8787, its shipped
# root folder), runs the Player, and stops the server when the Player exits.
# Usage: bash start.sh [packageFolder] [dataFolder] [maxFrames]
set -e
cd "$(dirname "$0")"
dotnet build App.sln -nologo -v q
dotnet stubs/AppServer/bin/Debug/net10.0/AppServer.dll &
server=$!
trap 'kill $server' EXIT
sleep 1
dotnet examples/Player/bin/Debug/net10.0/Player.dll "$@"
