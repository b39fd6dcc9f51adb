#!/usr/bin/env bash
# Builds the site and starts it: the SQL Server stand-in, mono-fastcgi-server4 and nginx, all on 127.0.0.1.
#   ./run.sh        build and start, then wait (Ctrl-C stops everything)
#   ./run.sh test   build, start on a fresh database and site, run the tests, stop
# Settings (environment): WEB_PORT (8080), FCGI_PORT (9000), SQL_PORT (1433), SQL_USER (sa), SQL_PASSWORD (worklog), SQL_DATA (data/sql),
#   SMTP_PORT (2525): the mail sink keeps every message it gets in the maildir data/run/mail,
#   EWS_PORT (2526): the Exchange stand-in keeps every message it gets in data/run/ews,
#   LDAP_PORT (3389): the directory (slapd), filled anew from stubs/ldap/seed.ldif at each start
set -e
cd "$(dirname "$0")"
ROOT=$PWD
export WEB_PORT=${WEB_PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000} SQL_PORT=${SQL_PORT:-1433} SMTP_PORT=${SMTP_PORT:-2525} EWS_PORT=${EWS_PORT:-2526} LDAP_PORT=${LDAP_PORT:-3389}
export SQL_USER=${SQL_USER:-sa} SQL_PASSWORD=${SQL_PASSWORD:-worklog}
export MONO_IOMAP=all
# every page is a configuration path: with Mono's default cache of 100 paths its evictions crash the server
export MONO_ASPNET_WEBCONFIG_CACHESIZE=5000
MODE=${1:-start}
RUN=$ROOT/data/run
export MAIL_DIR=$RUN/mail EWS_DIR=$RUN/ews
if [ "$MODE" = test ]; then
    # the installed site/web.config, lock.txt and mail settings are set aside for the test run and put back after it
    export SQL_DATA=$(mktemp -d)
    mkdir -p "$RUN/saved"
    [ -f site/web.config ] && mv site/web.config "$RUN/saved/"
    [ -f site/Install/lock.txt ] && mv site/Install/lock.txt "$RUN/saved/"
    for f in email.xml tool.xml ad.xml; do [ -f site/app_data/$f ] && mv site/app_data/$f "$RUN/saved/"; done
else
    export SQL_DATA=${SQL_DATA:-$ROOT/data/sql}
fi
mkdir -p "$RUN" "$SQL_DATA"

[ -d node_modules/layer-src ] || npm install --no-audit --no-fund
dotnet build Site.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o data/sqlserver
if [ "$MODE" = test ]; then
    # the test run sends mail, to the sink on $SMTP_PORT, has the file and database managers on, and its own address as web.config url
    sed -i 's#"issendmail" value="0"#"issendmail" value="1"#' site/web.config
    sed -i "s#\"url\" value=\"[^\"]*\"#\"url\" value=\"http://localhost:$WEB_PORT/\"#" site/web.config
    sed -i 's#<value>0</value>#<value>1</value>#' site/app_data/tool.xml
    sed -i "s#127.0.0.1:[0-9]*/DC=#127.0.0.1:$LDAP_PORT/DC=#" site/app_data/ad.xml
    sed -i "s#<name>port</name><value>[0-9]*</value>#<name>port</name><value>$SMTP_PORT</value>#" site/app_data/email.xml
    rm -rf "$MAIL_DIR" "$EWS_DIR"
fi
if [ "$MODE" = test ]; then
    # the test run's app key and secret (web.config apikey/apisec); the tests build the app's API calls from them
    export API_KEY=test-apikey API_SEC=test-apisec
    sed -i "s#\"apikey\" value=\"\"#\"apikey\" value=\"$API_KEY\"#; s#\"apisec\" value=\"\"#\"apisec\" value=\"$API_SEC\"#" site/web.config
fi

PIDS=()
stop() {
    for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null || true; done
    nginx -p "$RUN/" -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    if [ "$MODE" = test ]; then
        rm -rf "$SQL_DATA" site/web.config site/Install/lock.txt
        [ -f "$RUN/saved/web.config" ] && mv "$RUN/saved/web.config" site/
        [ -f "$RUN/saved/lock.txt" ] && mv "$RUN/saved/lock.txt" site/Install/
        for f in email.xml tool.xml ad.xml; do [ -f "$RUN/saved/$f" ] && mv "$RUN/saved/$f" site/app_data/; done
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
python3 stubs/ews.py "$EWS_PORT" "$EWS_DIR" > "$RUN/ews.log" 2>&1 & PIDS+=($!)
wait_port "$EWS_PORT"

# the directory: Debian's slapd with the AD attributes the site reads (stubs/ldap)
rm -rf "$RUN/ldap" && mkdir -p "$RUN/ldap"
sed -e "s#@STUBS@#$ROOT/stubs#; s#@DATA@#$RUN/ldap#g" stubs/ldap/slapd.conf > "$RUN/ldap/slapd.conf"
slapadd -f "$RUN/ldap/slapd.conf" -l stubs/ldap/seed.ldif
slapd -d 0 -f "$RUN/ldap/slapd.conf" -h "ldap://127.0.0.1:$LDAP_PORT/" > "$RUN/slapd.log" 2>&1 & PIDS+=($!)
wait_port "$LDAP_PORT"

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
