#!/bin/sh
# Builds the Windows API stand-in (win32.c) into stubs/win32/out: libkernel32.so, with libuser32.so and
# libole32.so beside it. Runs need LD_LIBRARY_PATH=stubs/win32/out and, because Mono's own config maps
# "kernel32.dll" to the mono process itself, LD_PRELOAD=stubs/win32/out/libkernel32.so.
set -e
OUT="$(cd "$(dirname "$0")" && pwd)/out"
mkdir -p "$OUT"
gcc -shared -fPIC -O2 -o "$OUT/libkernel32.so" "$(dirname "$0")/win32.c" -lpthread
ln -sf libkernel32.so "$OUT/libuser32.so"
ln -sf libkernel32.so "$OUT/libole32.so"
