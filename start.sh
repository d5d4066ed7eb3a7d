#!/usr/bin/env bash
# Starts the Trade License web application: builds it (unless --no-build), then serves src/
# with fastcgi-mono-server4 behind nginx, both on 127.0.0.1 only. Stays in the foreground
# until SIGTERM/SIGINT, then stops both servers.
#   PORT          port nginx listens on (default 8080)
#   FASTCGI_PORT  port fastcgi-mono-server4 listens on (default PORT+1)
#   RUN_DIR       folder for nginx's conf, pid, temp dirs and logs and mono's log (default .run/)
#   APP_DIR       the web application folder to serve (default src/)
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
APP="${APP_DIR:-$ROOT/src}"
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-$((PORT + 1))}"
RUN_DIR="${RUN_DIR:-$ROOT/.run}"
BUILD=1
for arg in "$@"; do
  case "$arg" in
    --no-build) BUILD=0 ;;
    -h|--help) sed -n '2,9p' "$0"; exit 0 ;;
    *) echo "start.sh: unknown argument: $arg" >&2; exit 2 ;;
  esac
done

for tool in mono fastcgi-mono-server4 nginx; do
  command -v "$tool" >/dev/null 2>&1 || [ -x "/usr/sbin/$tool" ] || {
    echo "start.sh: $tool is not installed (apt-get install mono-complete mono-fastcgi-server4 nginx-light)" >&2; exit 1; }
done
NGINX="$(command -v nginx || echo /usr/sbin/nginx)"

if [ "$BUILD" = 1 ]; then
  echo "Building src/TradeLicense.csproj ..."
  (cd "$ROOT" && dotnet build src/TradeLicense.csproj -nologo -v q)
fi

mkdir -p "$RUN_DIR"
RUN_DIR="$(cd "$RUN_DIR" && pwd)"
mkdir -p "$RUN_DIR"/{logs,tmp/client_body,tmp/proxy,tmp/fastcgi,tmp/uwsgi,tmp/scgi}
CONF="$RUN_DIR/nginx.conf"

cat > "$CONF" <<NGINX
daemon off;
worker_processes 1;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/logs/error.log warn;
events { worker_connections 256; }
http {
  include /etc/nginx/mime.types;
  default_type application/octet-stream;
  access_log $RUN_DIR/logs/access.log;
  client_body_temp_path $RUN_DIR/tmp/client_body;
  proxy_temp_path $RUN_DIR/tmp/proxy;
  fastcgi_temp_path $RUN_DIR/tmp/fastcgi;
  uwsgi_temp_path $RUN_DIR/tmp/uwsgi;
  scgi_temp_path $RUN_DIR/tmp/scgi;
  client_max_body_size 50m;
  sendfile on;

  server {
    listen 127.0.0.1:$PORT;
    server_name 127.0.0.1 localhost;
    root $APP;
    index Default.aspx;

    # Never serve the application's private files.
    location ~* ^/(bin|obj|App_Data|App_Code)(/|\$) { return 404; }
    location ~* \.(config|cs|csproj|db|sql|dll|pdb)\$ { return 404; }

    location = / { rewrite ^ /Default.aspx last; }

    location ~* \.(aspx|ascx|axd|ashx|asmx|asax)(/|\$) {
      fastcgi_split_path_info ^(.+?\.(?:aspx|ascx|axd|ashx|asmx|asax))(/.*)\$;
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      fastcgi_index Default.aspx;
      fastcgi_read_timeout 300s;
      fastcgi_param QUERY_STRING      \$query_string;
      fastcgi_param REQUEST_METHOD    \$request_method;
      fastcgi_param CONTENT_TYPE      \$content_type;
      fastcgi_param CONTENT_LENGTH    \$content_length;
      fastcgi_param SCRIPT_NAME       \$fastcgi_script_name;
      fastcgi_param SCRIPT_FILENAME   \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO         \$fastcgi_path_info;
      fastcgi_param PATH_TRANSLATED   \$document_root\$fastcgi_script_name;
      fastcgi_param REQUEST_URI       \$request_uri;
      fastcgi_param DOCUMENT_URI      \$document_uri;
      fastcgi_param DOCUMENT_ROOT     \$document_root;
      fastcgi_param SERVER_PROTOCOL   \$server_protocol;
      fastcgi_param GATEWAY_INTERFACE CGI/1.1;
      fastcgi_param SERVER_SOFTWARE   nginx/\$nginx_version;
      fastcgi_param REMOTE_ADDR       \$remote_addr;
      fastcgi_param REMOTE_PORT       \$remote_port;
      fastcgi_param SERVER_ADDR       \$server_addr;
      fastcgi_param SERVER_PORT       \$server_port;
      fastcgi_param SERVER_NAME       \$server_name;
      fastcgi_param HTTP_HOST         \$http_host;
    }

    location / { try_files \$uri \$uri/ =404; }
  }
}
NGINX

MONO_PID=""
NGINX_PID=""
stop() {
  trap - TERM INT EXIT
  echo "Stopping ..."
  [ -n "$NGINX_PID" ] && kill -TERM "$NGINX_PID" 2>/dev/null || true
  [ -n "$MONO_PID" ] && kill -TERM "$MONO_PID" 2>/dev/null || true
  for _ in $(seq 1 50); do
    { [ -n "$NGINX_PID" ] && kill -0 "$NGINX_PID" 2>/dev/null; } || { [ -n "$MONO_PID" ] && kill -0 "$MONO_PID" 2>/dev/null; } || break
    sleep 0.1
  done
  [ -n "$NGINX_PID" ] && kill -KILL "$NGINX_PID" 2>/dev/null || true
  [ -n "$MONO_PID" ] && kill -KILL "$MONO_PID" 2>/dev/null || true
}
trap 'stop; exit 0' TERM INT
trap 'stop' EXIT

# MONO_IOMAP=all: case-insensitive file names, as on Windows.
cd "$APP"
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$APP" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" \
  /printlog /loglevels=Standard /logfile="$RUN_DIR/logs/fastcgi-mono.log" &
MONO_PID=$!

"$NGINX" -p "$RUN_DIR" -c "$CONF" -e "$RUN_DIR/logs/error.log" &
NGINX_PID=$!

echo "Serving $APP"
echo "Open http://127.0.0.1:$PORT/Default.aspx   (Ctrl+C to stop; logs in $RUN_DIR/logs)"

# Stay in the foreground; wake up on signals; stop when either server dies.
while kill -0 "$MONO_PID" 2>/dev/null && kill -0 "$NGINX_PID" 2>/dev/null; do
  wait -n "$MONO_PID" "$NGINX_PID" 2>/dev/null || true
done
echo "start.sh: a server exited; see $RUN_DIR/logs" >&2
exit 1
