#!/usr/bin/env bash
# Starts the web site: builds it, makes its SQLite database from the schema if it is missing,
# then serves the web root with mono's FastCGI server behind nginx on 127.0.0.1:$PORT
# (default 8080). Ctrl-C or a TERM stops both.
set -e
here=$(cd "$(dirname "$0")" && pwd)
root="$here/MVCWebSite"
port=${PORT:-8080}
run=$(mktemp -d)
dotnet build "$root/MVCWebSite.csproj" -nologo -v q
mkdir -p "$root/App_Data"
[ -f "$root/App_Data/Demo.db" ] || sqlite3 "$root/App_Data/Demo.db" < "$here/WelsaTra/PATIENT.sql"
sed -e "s|@PORT@|$port|; s|@ROOT@|$root|; s|@RUN@|$run|" "$here/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$root" /socket=unix:"$run/fastcgi.sock" &
nginx -e stderr -p "$run" -c "$run/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:$port/ (Ctrl-C stops it)"
wait
