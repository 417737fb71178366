#!/usr/bin/env bash
# The web host of the project's web applications (IIS's place here): fastcgi-mono-server4 behind
# nginx on 127.0.0.1:$HOST_PORT (8090 unless set), serving /MeetingRoomService (004) and
# /ChatRoomService (001).
#   bash host/host.sh start   builds the solution and starts the host
#   bash host/host.sh stop    stops it
#   bash host/host.sh test    builds, starts the host, runs every test, stops the host
set -u
cd "$(dirname "$0")/.."
root=$PWD
run=$root/host/run
port=${HOST_PORT:-8090}
fastcgi_port=${HOST_FASTCGI_PORT:-$((port + 1))}
export MONO_IOMAP=all

stop()
{
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null
    if [ -f "$run/fastcgi.pid" ]; then
        pid=$(cat "$run/fastcgi.pid")
        kill "$pid" 2>/dev/null
        for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
        kill -9 "$pid" 2>/dev/null
    fi
    rm -f "$run/nginx.pid" "$run/fastcgi.pid"
}

start()
{
    dotnet build "$root/LyncSuite.slnx" -nologo -v q || return 1
    stop
    mkdir -p "$run"
    sed -e "s|@RUN@|$run|g" -e "s|@PORT@|$port|g" -e "s|@FASTCGI_PORT@|$fastcgi_port|g" \
        "$root/host/nginx.conf" > "$run/nginx.conf"
    fastcgi-mono-server4 --socket=tcp:127.0.0.1:"$fastcgi_port" \
        --applications=/MeetingRoomService:"$root/004_MeetingRoomService/",/ChatRoomService:"$root/001_ChatRoomService/" \
        > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -p "$run" -c "$run/nginx.conf" || return 1
    for service in MeetingRoomService/MeetingRoomService.svc ChatRoomService/ChatRoomService.svc; do
        for _ in $(seq 1 60); do
            curl -sf -o /dev/null "http://127.0.0.1:$port/$service" && continue 2
            sleep 1
        done
        echo "host: $service does not answer" >&2
        return 1
    done
    echo "host: serving at http://127.0.0.1:$port"
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        start || { stop; exit 1; }
        dotnet test "$root/LyncSuite.slnx" --no-build
        status=$?
        stop
        exit $status
        ;;
    *) echo "usage: bash host/host.sh start|stop|test" >&2; exit 2 ;;
esac
