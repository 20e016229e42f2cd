#!/usr/bin/env bash
# Builds everything, starts the client under Mono, then the meeting server stand-in in this
# terminal, where its commands are typed. Arguments go to the server: [port] [password].
set -e
cd "$(dirname "$0")"
dotnet build NetMeetClient.sln -nologo -v q
export MONO_IOMAP=all
(cd src/NetMeetClient/bin/Debug/net48 && exec mono NetMeetClient.exe) &
dotnet stubs/MeetServer/bin/Debug/net10.0/MeetServer.dll "$@"
