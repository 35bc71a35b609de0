#!/usr/bin/env bash
# Starts the app as README says: builds, starts the app server stand-in (127.0.0.1:8787, its shipped
# root folder, or APP_SERVER_ROOT when set), runs the Player, and stops the server when the Player exits.
# Usage: [APP_SERVER_ROOT=folder] bash start.sh [packageFolder] [dataFolder] [maxFrames] [sceneFolder] [eventsFile]
set -e
cd "$(dirname "$0")"
dotnet build App.sln -nologo -v q
dotnet stubs/AppServer/bin/Debug/net10.0/AppServer.dll 8787 ${APP_SERVER_ROOT:+"$APP_SERVER_ROOT"} &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
sleep 1
kill -0 $server 2>/dev/null || { echo "the app server stand-in did not start (is 127.0.0.1:8787 taken?)" >&2; exit 1; }
dotnet examples/Player/bin/Debug/net10.0/Player.dll "$@"
