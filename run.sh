#!/usr/bin/env bash
# Runs the back end on 127.0.0.1:8080: MariaDB (standing in for SQL Server), Mono's FastCGI
# server and nginx in front of it.
#   bash run.sh start   install what is missing, load db/okmall.sql, build, serve until stopped
#   bash run.sh test    the same on an emptied database with tests/seed.sql, then dotnet test tests
set -euo pipefail
cd "$(dirname "$0")"
here=$(pwd)
mode=${1:-start}
state=$here/.run
pids=()
started_db=0

install_missing() {
    local need=""
    for p in mono-fastcgi-server4 nginx-light mariadb-server; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $need
    fi
}

start_db() {
    if ! mysqladmin ping >/dev/null 2>&1; then
        service mariadb start
        started_db=1
    fi
    # The given SQL doubles single quotes, as SQL Server reads them, so backslashes must not escape.
    mysql -e "SET GLOBAL sql_mode = CONCAT(@@GLOBAL.sql_mode, ',NO_BACKSLASH_ESCAPES')"
    if [ "$mode" = test ]; then
        mysql -e "DROP DATABASE IF EXISTS okmall"
    fi
    mysql -e "CREATE DATABASE IF NOT EXISTS okmall CHARACTER SET utf8mb4;
        CREATE USER IF NOT EXISTS 'okmall'@'localhost' IDENTIFIED BY 'okmall';
        CREATE USER IF NOT EXISTS 'okmall'@'127.0.0.1' IDENTIFIED BY 'okmall';
        GRANT ALL ON okmall.* TO 'okmall'@'localhost';
        GRANT ALL ON okmall.* TO 'okmall'@'127.0.0.1';"
    mysql okmall < db/okmall.sql
    if [ "$mode" = test ]; then
        mysql okmall < tests/seed.sql
    fi
}

start_web() {
    mkdir -p "$state"
    cat > "$state/nginx.conf" <<CONF
pid $state/nginx.pid;
error_log $state/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $state/body;
    fastcgi_temp_path $state/fastcgi;
    server {
        listen 127.0.0.1:8080;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:9000 > "$state/fastcgi.log" 2>&1 &
    pids+=($!)
    nginx -p "$state" -c "$state/nginx.conf" -g 'daemon off;' &
    pids+=($!)
    for _ in $(seq 1 120); do
        if [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/api/config/version)" = 200 ]; then
            return 0
        fi
        sleep 1
    done
    echo "the web app did not answer on 127.0.0.1:8080; see $state/fastcgi.log" >&2
    return 1
}

stop_all() {
    for pid in "${pids[@]}"; do
        kill "$pid" 2>/dev/null || true
    done
    wait 2>/dev/null || true
    if [ "$started_db" = 1 ]; then
        service mariadb stop >/dev/null 2>&1 || true
    fi
}
trap stop_all EXIT

install_missing
start_db
dotnet build src/OKPlatform.csproj -nologo -v q
start_web

case "$mode" in
    start)
        echo "serving on http://127.0.0.1:8080 (Ctrl-C stops)"
        trap 'exit 0' INT TERM
        wait
        ;;
    test)
        status=0
        dotnet test tests -nologo 2>&1 | tee "$state/test.log" || status=1
        passed=$(grep -oE 'Passed: +[0-9]+' "$state/test.log" | grep -oE '[0-9]+' | tail -n 1)
        failed=$(grep -oE 'Failed: +[0-9]+' "$state/test.log" | grep -oE '[0-9]+' | tail -n 1)
        echo "${passed:-0} passed, ${failed:-0} failed"
        exit $status
        ;;
    *)
        echo "usage: bash run.sh start|test" >&2
        exit 2
        ;;
esac
