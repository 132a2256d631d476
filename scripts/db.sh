#!/usr/bin/env bash
# Starts what the database jobs need, on loopback only:
#  - Debian's PostgreSQL on 127.0.0.1:55432 (data in /tmp/atr-pgdata), with the database EchoTrack_Full created anew
#    from db/schema.sql, the other db/*.sql files in name order (each job's tables and procedures) and db/data.sql (the
#    first-install data: the application user and the company settings); the database login ETUser (password "atr")
#    is made here;
#  - stubs/SqlServer, the SQL Server stand-in, on 127.0.0.1:14330, handing each statement to that database.
# Usage: scripts/db.sh [start|stop]
set -e
cd "$(dirname "$0")/.."
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
DATA=/tmp/atr-pgdata
PGPORT=55432
TDSPORT=14330
if [ "$1" = stop ]; then
  pkill -f "SqlServer.dll $TDSPORT" || true
  runuser -u postgres -- "$PGBIN/pg_ctl" -D "$DATA" stop -m fast || true
  exit 0
fi
if ! "$PGBIN/pg_isready" -q -h 127.0.0.1 -p $PGPORT; then
  if [ ! -f "$DATA/PG_VERSION" ]; then
    rm -rf "$DATA"; mkdir -p "$DATA"; chown postgres "$DATA"
    runuser -u postgres -- "$PGBIN/initdb" -D "$DATA" -E UTF8 --locale=C.UTF-8 --auth-local=trust --auth-host=scram-sha-256 >/dev/null
  fi
  runuser -u postgres -- "$PGBIN/pg_ctl" -D "$DATA" -l "$DATA/log" -w \
    -o "-p $PGPORT -k /tmp -c listen_addresses=127.0.0.1" start
fi
psql() { runuser -u postgres -- "$PGBIN/psql" -q -v ON_ERROR_STOP=1 -h /tmp -p $PGPORT "$@"; }
psql -d postgres -c 'DROP DATABASE IF EXISTS "EchoTrack_Full" WITH (FORCE)'
psql -d postgres -c "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'ETUser') THEN CREATE ROLE \"ETUser\" LOGIN PASSWORD 'atr'; END IF; END\$\$"
psql -d postgres -c 'CREATE DATABASE "EchoTrack_Full" OWNER "ETUser"'
files="-f db/schema.sql"
for f in $(LC_ALL=C ls db/*.sql | grep -v -e db/schema.sql -e db/data.sql); do files="$files -f $f"; done
psql -d EchoTrack_Full -c 'SET ROLE "ETUser"' $files -f db/data.sql
# (Re)started after the database is created anew, so it holds no connection to the dropped one.
pkill -f "SqlServer.dll $TDSPORT" && sleep 0.5
dotnet build -v q -nologo stubs/SqlServer/SqlServer.csproj >/dev/null
nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll $TDSPORT "Host=127.0.0.1;Port=$PGPORT" > /tmp/atr-sqlserver.log 2>&1 &
for i in $(seq 1 50); do (exec 3<>/dev/tcp/127.0.0.1/$TDSPORT) 2>/dev/null && break; sleep 0.2; done
