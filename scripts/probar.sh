#!/bin/bash
# The one command: installs what the machine lacks, builds everything, starts a copy of the site
# on a fresh database and runs the tests (the web tests drive that copy over HTTP).
set -e
source "$(dirname "${BASH_SOURCE[0]}")/comun.sh"

instalar
compilar

PUERTO="${GALVATIX_PUERTO_PRUEBAS:-18080}"
COPIA="$(mktemp -d)"
cp -r "$SITIO_FUENTE" "$COPIA/sitio"
rm -rf "$COPIA/sitio/App_Data"

GALVATIX_SITIO="$COPIA/sitio" GALVATIX_PUERTO=$PUERTO setsid bash "$RAIZ/scripts/iniciar.sh" > "$COPIA/sitio.log" 2>&1 &
SITIO_PID=$!
trap 'kill -- -$SITIO_PID 2>/dev/null; rm -rf "$COPIA"' EXIT

# Mono compiles each page on its first request, so the first answer takes a while.
for i in $(seq 1 120); do
    curl -s -o /dev/null "http://127.0.0.1:$PUERTO/Entrada.aspx" && break
    sleep 1
done

GALVATIX_URL="http://127.0.0.1:$PUERTO/" GALVATIX_SITIO="$COPIA/sitio" \
    dotnet test "$RAIZ/tests/GALVATIX.Tests.csproj" --no-build -nologo
