#!/usr/bin/env bash
# Builds and starts the program on http://127.0.0.1:8080/ : the back-end replacement (5080), the
# sign-in stand-in (5081), fastcgi-mono-server4 (9000) and nginx (8080).
#   ./run.sh          build, start, wait; Ctrl-C stops what it started
#   ./run.sh start    build and start in the background (pids in run/)
#   ./run.sh stop     stop what "start" started
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/run"
APP_NAME=NORROFEN
APP_ID=6f1c2a52-0d5e-4b8e-9a43-3d6b1f0c7a11
# Other ports (a second checkout beside this one) also need the addresses in src/Web.config changed.
WEB_PORT="${WEB_PORT:-8080}"; FCGI_PORT="${FCGI_PORT:-9000}"; BACKEND_PORT="${BACKEND_PORT:-5080}"; AUTH_PORT="${AUTH_PORT:-5081}"
TOKEN="$(sed -n 's/.*key="RESTfulSecurityToken" value="\([^"]*\)".*/\1/p' "$ROOT/src/Web.config")"

stop() {
    for f in "$RUN"/*.pid; do
        [ -f "$f" ] || continue
        pid="$(cat "$f")"
        kill "$pid" 2>/dev/null || true
        for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
        kill -9 "$pid" 2>/dev/null || true
        rm -f "$f"
    done
}

wait_port() {
    for _ in $(seq 1 120); do
        if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
        sleep 0.5
    done
    echo "port $1 did not open; see $RUN/*.log" >&2
    return 1
}

build() {
    dotnet build "$ROOT/src/NORROFEN.csproj" -nologo -v q
    dotnet build "$ROOT/stubs/AuthService/AuthService.csproj" -nologo -v q
    dotnet build "$ROOT/stubs/BackEnd/BackEnd.csproj" -nologo -v q
}

start() {
    mkdir -p "$RUN/nginx" "$ROOT/src/Logs" "$ROOT/src/Export" "$ROOT/src/Uploads"
    stop
    dotnet "$ROOT/stubs/BackEnd/bin/BackEnd.dll" --urls http://127.0.0.1:$BACKEND_PORT --Token="$TOKEN" >"$RUN/backend.log" 2>&1 &
    echo $! >"$RUN/backend.pid"
    mono "$ROOT/stubs/AuthService/bin/AuthService.exe" "$AUTH_PORT" "$APP_NAME" "$APP_ID" >"$RUN/auth.log" 2>&1 &
    echo $! >"$RUN/auth.pid"
    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/fastcgi.log" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
    cat >"$RUN/nginx/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 256; }
http {
    access_log off;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $ROOT/src;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            fastcgi_read_timeout 600;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    nginx -c "$RUN/nginx/nginx.conf" >"$RUN/nginx.log" 2>&1 &
    echo $! >"$RUN/nginx.pid"
    wait_port "$BACKEND_PORT"
    wait_port "$AUTH_PORT"
    wait_port "$FCGI_PORT"
    wait_port "$WEB_PORT"
    # the first request compiles the views; make it here rather than in the first test
    curl -s -o /dev/null --max-time 300 http://127.0.0.1:$WEB_PORT/Account/Login || true
}

case "${1:-}" in
    start) build; start ;;
    stop) stop ;;
    *)
        build
        start
        trap 'stop; exit 0' INT TERM
        echo "NORROFEN is at http://127.0.0.1:$WEB_PORT/  (sign in as admin@example.com / Admin@123; Ctrl-C stops it)"
        while true; do sleep 1; done
        ;;
esac
