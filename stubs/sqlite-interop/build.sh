#!/usr/bin/env bash
# Stand-in build for the native SQLite.Interop library of System.Data.SQLite on linux-arm64
# (the package ships x86/x64 builds only). Builds sqlite_interop.c against Debian's libsqlite3
# into OUTDIR/SQLite.Interop.dll. Needs: apt-get install gcc libsqlite3-dev
# Usage: build.sh OUTDIR
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
out="${1:?usage: build.sh OUTDIR}"
mkdir -p "$out"
gcc -shared -fPIC -O2 -Wall -fvisibility=hidden \
    -o "$out/SQLite.Interop.dll" "$here/sqlite_interop.c" -lsqlite3
