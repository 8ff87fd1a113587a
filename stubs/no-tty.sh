#!/bin/sh
# Stand-in for a PC with no COM port: runs the given command in a private mount namespace whose
# /dev lists no tty device, so SerialPort.GetPortNames() under Mono returns an empty list (on
# Linux it would list /dev/ttyS0 ... instead of COM1 ...). Needs root.
# Usage: stubs/no-tty.sh command [args...]
if [ "$NO_TTY_INNER" != 1 ]; then
    exec unshare -m env NO_TTY_INNER=1 "$0" "$@"
fi
set -e
mkdir -p /tmp/no-tty-dev
mount --bind /dev /tmp/no-tty-dev
mount -t tmpfs tmpfs /dev
for d in null zero full random urandom ptmx; do
    touch /dev/$d
    mount --bind /tmp/no-tty-dev/$d /dev/$d
done
for d in pts shm; do
    mkdir /dev/$d
    mount --bind /tmp/no-tty-dev/$d /dev/$d
done
exec "$@"
