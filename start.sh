#!/bin/sh
# Builds the handler, makes the site's Info/data.mdb from its Info/data.sql when it is missing,
# and serves the site at http://127.0.0.1:PORT/mathsci/ (fastcgi-mono-server4 behind nginx).
# Usage: ./start.sh [SITE, default src] [PORT, default 8080] [FASTCGI_PORT, default 9000]
# Another site folder gets the built assembly in its bin/; NO_BUILD=1 skips the build.
# Stopping it (Ctrl-C, or a TERM signal) stops both servers.
set -e
repo=$(cd "$(dirname "$0")" && pwd)
site=$(cd "${1:-$repo/src}" && pwd)
port=${2:-8080}
fastcgi=${3:-9000}
export MONO_IOMAP=all
[ -n "$NO_BUILD" ] || dotnet build "$repo/src/HttpMathSciHandler.csproj" -nologo -v q
if [ "$site" != "$repo/src" ]; then
	mkdir -p "$site/bin"
	cp "$repo/src/bin/HttpMathSciHandler.dll" "$site/bin/"
fi
if [ -f "$site/Info/data.sql" ] && [ ! -f "$site/Info/data.mdb" ]; then
	sqlite3 "$site/Info/data.mdb" < "$site/Info/data.sql"
fi
run=$(mktemp -d)
chmod 755 "$run"
sed -e "s|@RUN@|$run|g" -e "s|@SITE@|$site|g" -e "s|@PORT@|$port|g" -e "s|@FASTCGI@|$fastcgi|g" \
	"$repo/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 --applications=/mathsci:"$site"/ --socket=tcp:127.0.0.1:$fastcgi &
pids=$!
nginx -e "$run/error.log" -p "$run" -c "$run/nginx.conf" &
pids="$pids $!"
trap 'kill $pids 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "Serving $site at http://127.0.0.1:$port/mathsci/"
wait
