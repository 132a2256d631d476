#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono (and Xvfb for the WinForms parts).
# Installs what a new Debian machine lacks first, and starts the database stand-in (scripts/db.sh).
set -e
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || need="$need postgresql"
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
export MONO_IOMAP=all
dotnet build ATR.slnx
scripts/db.sh
xvfb-run -a dotnet test tests/Tests.csproj --no-build
