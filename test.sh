#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono (and Xvfb for the WinForms parts).
# Installs what a new Debian machine lacks first.
set -e
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
export MONO_IOMAP=all
dotnet build ATR.slnx
xvfb-run -a dotnet test tests/Tests.csproj --no-build
