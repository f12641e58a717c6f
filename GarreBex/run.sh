#!/bin/bash
# Starts the program (GarreBex) here: builds it (the plug-ins go to its Plugins folder), makes the database of the SQL
# Server stand-in when it is missing (instance folder: SQLSERVER_STANDIN_DIR, default ~/.config/SqlServerStandIn),
# and runs it under Mono, under Xvfb when there is no display. Given a data file of the stand-in instrument
# (stubs/Instrument, e.g. tests/GarreBex.Communication.Tests/Data/ca6155.xml), it also plays that instrument on a
# socat pty pair and names the pty in the program's setting PortName (GarreBex.exe.config).
# Usage: GarreBex/run.sh [instrument data file]
set -e
cd "$(dirname "$0")/.."
EXE=GarreBex/bin/Debug/GarreBex.exe
dotnet build GarreBex/GarreBex.csproj -v q -nologo
dotnet build stubs/SqlServer/CreateDatabase/CreateDatabase.csproj -v q -nologo
mono stubs/SqlServer/CreateDatabase/bin/Debug/CreateDatabase.exe garrebex
PORT=
if [ -n "$1" ]; then
  TMP=$(mktemp -d)
  dotnet build stubs/Instrument/Instrument.csproj -v q -nologo
  gcc -shared -fPIC -O2 -o "$TMP/libptyshim.so" stubs/ptyshim/ptyshim.c -ldl
  socat pty,raw,echo=0,link="$TMP/A" pty,raw,echo=0,link="$TMP/B" & SOCAT=$!
  while [ ! -e "$TMP/B" ]; do sleep 0.1; done
  mono stubs/Instrument/bin/Debug/Instrument.exe "$TMP/B" "$1" > "$TMP/instrument.log" & INSTRUMENT=$!
  trap 'kill $INSTRUMENT $SOCAT; rm -rf "$TMP"' EXIT
  PORT="$TMP/A"
  export LD_PRELOAD="$TMP/libptyshim.so"
fi
sed -i "/name=\"PortName\"/,/<\/setting>/ s#<value */>\|<value>[^<]*</value>#<value>$PORT</value>#" "$EXE.config"
if [ -n "$DISPLAY" ]; then
  mono "$EXE"
else
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$EXE"
fi
