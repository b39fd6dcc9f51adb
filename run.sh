#!/usr/bin/env bash
# Builds the site and starts it: the SQL Server stand-in, mono-fastcgi-server4 and nginx, all on 127.0.0.1.
#   ./run.sh        build and start, then wait (Ctrl-C stops everything)
#   ./run.sh test   build, start on a fresh database and site, run the tests, stop
# Settings (environment): WEB_PORT (8080), FCGI_PORT (9000), SQL_PORT (1433), SQL_USER (sa), SQL_PASSWORD (worklog), SQL_DATA (data/sql),
#   SMTP_PORT (2525): the mail sink keeps every message it gets in the maildir data/run/mail
set -e
cd "$(dirname "$0")"
ROOT=$PWD
export WEB_PORT=${WEB_PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000} SQL_PORT=${SQL_PORT:-1433} SMTP_PORT=${SMTP_PORT:-2525}
export SQL_USER=${SQL_USER:-sa} SQL_PASSWORD=${SQL_PASSWORD:-worklog}
export MONO_IOMAP=all
MODE=${1:-start}
RUN=$ROOT/data/run
export MAIL_DIR=$RUN/mail
if [ "$MODE" = test ]; then
    # the installed site/web.config, lock.txt and mail settings are set aside for the test run and put back after it
    export SQL_DATA=$(mktemp -d)
    mkdir -p "$RUN/saved"
    [ -f site/web.config ] && mv site/web.config "$RUN/saved/"
    [ -f site/Install/lock.txt ] && mv site/Install/lock.txt "$RUN/saved/"
    [ -f site/app_data/email.xml ] && mv site/app_data/email.xml "$RUN/saved/"
else
    export SQL_DATA=${SQL_DATA:-$ROOT/data/sql}
fi
mkdir -p "$RUN" "$SQL_DATA"

[ -d node_modules/layer-src ] || npm install --no-audit --no-fund
dotnet build Site.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o data/sqlserver
if [ "$MODE" = test ]; then
    # the test run sends mail, to the sink on $SMTP_PORT
    sed -i 's#"issendmail" value="0"#"issendmail" value="1"#' site/web.config
    sed -i "s#<name>port</name><value>[0-9]*</value>#<name>port</name><value>$SMTP_PORT</value>#" site/app_data/email.xml
    rm -rf "$MAIL_DIR"
fi

PIDS=()
stop() {
    for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null || true; done
    nginx -p "$RUN/" -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    if [ "$MODE" = test ]; then
        rm -rf "$SQL_DATA" site/web.config site/Install/lock.txt
        [ -f "$RUN/saved/web.config" ] && mv "$RUN/saved/web.config" site/
        [ -f "$RUN/saved/lock.txt" ] && mv "$RUN/saved/lock.txt" site/Install/
        [ -f "$RUN/saved/email.xml" ] && mv "$RUN/saved/email.xml" site/app_data/
    fi
    return 0
}
trap stop EXIT

wait_port() { for i in $(seq 1 120); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open"; return 1; }

dotnet data/sqlserver/SqlServer.dll > "$RUN/sqlserver.log" 2>&1 & PIDS+=($!)
wait_port "$SQL_PORT"

# the mail server: Debian's aiosmtpd, its Mailbox handler keeps each message in the maildir $MAIL_DIR
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTP_PORT -c aiosmtpd.handlers.Mailbox "$MAIL_DIR" > "$RUN/smtp.log" 2>&1 & PIDS+=($!)
wait_port "$SMTP_PORT"

fastcgi-mono-server4 /applications=/:"$ROOT/site/" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=True > "$RUN/fastcgi.log" 2>&1 & PIDS+=($!)
wait_port "$FCGI_PORT"

sed -e "s#@WEB_PORT@#$WEB_PORT#; s#@FCGI_PORT@#$FCGI_PORT#g; s#@SITE@#$ROOT/site#g" stubs/nginx.conf > "$RUN/nginx.conf"
mkdir -p "$RUN/logs"
nginx -p "$RUN/" -c "$RUN/nginx.conf" -g 'daemon off;' & PIDS+=($!)
wait_port "$WEB_PORT"
echo "site: http://localhost:$WEB_PORT/  (install: http://localhost:$WEB_PORT/Install/Default.aspx, server 127.0.0.1,$SQL_PORT)"

if [ "$MODE" = test ]; then
    WEB_URL="http://localhost:$WEB_PORT/" dotnet test tests/Tests.csproj -nologo
else
    wait
fi
