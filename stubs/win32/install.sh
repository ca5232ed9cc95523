#!/usr/bin/env bash
# Builds the Windows stand-in library (stubs/win32) if needed and maps the Windows DLLs to it for
# every assembly of this project in the given folders that P/Invokes them: a .dll.config beside a library, the
# same lines added to a program's .exe.config.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
[ "$here/libwin32stub.so" -nt "$here/win32.c" ] || gcc -shared -fPIC -O2 -o "$here/libwin32stub.so" "$here/win32.c"
ours=$(cd "$here/../.." && ls */*.csproj | xargs -n1 basename | sed 's/\.csproj$//')
for dir in "$@"; do
  dir=$(cd "$dir" && pwd)
  cp "$here/libwin32stub.so" "$dir/"
  maps=$(grep '<dllmap' "$here/dllmap.config" | sed "s#libwin32stub.so#$dir/libwin32stub.so#")
  for name in $ours; do
    asm=$(ls "$dir/$name.dll" "$dir/$name.exe" 2>/dev/null | head -1)
    [ -n "$asm" ] && grep -qaiE 'wtsapi32\.dll|user32\.dll|kernel32\.dll' "$asm" || continue
    config="$asm.config"
    [ -f "$config" ] || printf '<?xml version="1.0" encoding="utf-8"?>\n<configuration>\n</configuration>\n' > "$config"
    if ! grep -q '<dllmap' "$config"; then
      awk -v maps="$maps" '/<\/configuration>/ { print maps } { print }' "$config" > "$config.tmp" && mv "$config.tmp" "$config"
    fi
  done
done
