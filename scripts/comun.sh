# Shared steps of the GALVATIX scripts: install what the machine lacks, build, create the database.
RAIZ="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
SITIO_FUENTE="$RAIZ/003_GALVATIXWeb/src"
GUION_BD="$RAIZ/002_GALVATIXDL/src/GALVATIXModel.sql"

instalar() {
    local falta=""
    command -v mono >/dev/null || falta="$falta mono-complete"
    command -v fastcgi-mono-server4 >/dev/null || falta="$falta mono-fastcgi-server4"
    command -v nginx >/dev/null || falta="$falta nginx-light"
    command -v sqlite3 >/dev/null || falta="$falta sqlite3"
    command -v curl >/dev/null || falta="$falta curl"
    if [ -n "$falta" ]; then
        local sudo=""
        [ "$(id -u)" = 0 ] || sudo="sudo"
        $sudo apt-get update
        DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y $falta
    fi
}

compilar() {
    dotnet build "$RAIZ/GALVATIX.sln" -nologo -v quiet
}

# Builds only when a source or project file is newer than the site's assembly.
compilar_si_hace_falta() {
    local dll="$SITIO_FUENTE/bin/GALVATIX.Web.dll"
    if [ ! -f "$dll" ] || [ -n "$(find "$RAIZ/001_GALVATIXBL" "$RAIZ/002_GALVATIXDL" "$RAIZ/003_GALVATIXWeb" "$RAIZ/stubs" \
            \( -name '*.cs' -o -name '*.csproj' -o -name '*.csdl' -o -name '*.ssdl' -o -name '*.msl' \) \
            -not -path '*/obj/*' -not -path '*/bin/*' -newer "$dll" | head -1)" ]; then
        compilar
    fi
}

# Creates $1/galvatix.db from the script when it is missing.
crear_bd() {
    mkdir -p "$1"
    [ -f "$1/galvatix.db" ] || sqlite3 "$1/galvatix.db" < "$GUION_BD"
}
