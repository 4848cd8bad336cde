#!/bin/bash
# Starts GALVATIX on http://127.0.0.1:$GALVATIX_PUERTO (8080 when unset): nginx in the foreground
# in front of fastcgi-mono-server4. Ctrl-C stops both. GALVATIX_SITIO names another site root
# (the tests run a copy of the site on a fresh database).
set -e
source "$(dirname "${BASH_SOURCE[0]}")/comun.sh"

PUERTO="${GALVATIX_PUERTO:-8080}"
PUERTO_FCGI=$((PUERTO + 1000))
SITIO="${GALVATIX_SITIO:-$SITIO_FUENTE}"
TRABAJO="${TMPDIR:-/tmp}/galvatix-nginx-$PUERTO"

compilar_si_hace_falta
crear_bd "$SITIO/App_Data"

mkdir -p "$TRABAJO"
cat > "$TRABAJO/nginx.conf" <<CONF
daemon off;
pid $TRABAJO/nginx.pid;
error_log $TRABAJO/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $TRABAJO/body;
    fastcgi_temp_path $TRABAJO/fastcgi;
    proxy_temp_path $TRABAJO/proxy;
    uwsgi_temp_path $TRABAJO/uwsgi;
    scgi_temp_path $TRABAJO/scgi;
    server {
        listen 127.0.0.1:$PUERTO;
        root $SITIO;
        # Mono's FormsAuthentication sends a sign-in without ReturnUrl to index.aspx, not to defaultUrl.
        location = /index.aspx { return 302 /Inicio.aspx; }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$PUERTO_FCGI;
        }
    }
}
CONF

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITIO" /socket=tcp:127.0.0.1:$PUERTO_FCGI > "$TRABAJO/fastcgi.log" 2>&1 &
FCGI=$!
trap 'kill $FCGI 2>/dev/null' EXIT
echo "GALVATIX en http://127.0.0.1:$PUERTO/ (Ctrl-C para parar)"
nginx -c "$TRABAJO/nginx.conf"
