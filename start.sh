#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:PORT/ (default 8080): fastcgi-mono-server4 on src/ (port PORT+1) behind nginx.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
[ -d src/bin ] || dotnet build src/EPiImage.csproj
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:$port;
		root $PWD/src;
		location / {
			include /etc/nginx/fastcgi.conf;
			fastcgi_pass 127.0.0.1:$((port + 1));
		}
	}
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:$((port + 1)) & fastcgi=$!
nginx -c "$run/nginx.conf" & web=$!
trap 'kill $fastcgi $web; wait; rm -rf "$run"' EXIT
trap exit INT TERM
echo "Site on http://127.0.0.1:$port/"
wait
