#!/usr/bin/env python3
# Stand-in for the two boards of a total station (010 ProtocolTS), each on its own serial port: run
# on the far end of a socat pseudo-terminal. What the program sends is appended to --record.
#
# angle     answers each angle query "%R1Q,9040:" with "S" + vertical angle + " " + horizontal
#           angle + CR, each as DDDMMSS (ProtocolTSAngle); --turn adds to the horizontal angle after
#           each answer.
# distance  takes the lines of ProtocolTSDistance: "DIST,m" measures once (m = 1) or every
#           --interval seconds until "STOP" (m = 2, 3, 4), sending "D" + slope distance in metres
#           + CR, --step added after each reading; "PRISM,p" is taken; "VER" is answered "V" +
#           --version + CR.
#
#   socat pty,link=COM2,raw,echo=0 SYSTEM:'python3 stubs/totalstation/ts_device.py angle --v 90 --h 120.5'
#   socat pty,link=COM3,raw,echo=0 SYSTEM:'python3 stubs/totalstation/ts_device.py distance --dist 123.456'
#
# (in socat's address a ':' or ',' of the command is written '\:' or '\,').
import argparse
import os
import select
import sys
import time


def dms(deg):
    seconds = int(round((deg % 360) * 3600)) % (360 * 3600)
    return "%03d%02d%02d" % (seconds // 3600, seconds // 60 % 60, seconds % 60)


def send(text):
    sys.stdout.buffer.write(text.encode("ascii"))
    sys.stdout.buffer.flush()


def angle(args, record):
    h = args.h
    pending = b""
    while True:
        data = os.read(0, 4096)
        if not data:
            return
        record(data)
        pending += data
        while b"%R1Q,9040:" in pending:
            pending = pending[pending.index(b"%R1Q,9040:") + 10:]
            send("S%s %s\r" % (dms(args.v), dms(h)))
            h += args.turn
        pending = pending[-9:]


def distance(args, record):
    dist = args.dist
    mode = 0
    next_reading = None
    line = b""
    while True:
        wait = None if next_reading is None else max(0.0, next_reading - time.monotonic())
        ready, _, _ = select.select([0], [], [], wait)
        if not ready:
            send("D%09.4f\r" % dist)
            dist += args.step
            next_reading = None if mode == 1 else next_reading + args.interval
            continue
        data = os.read(0, 4096)
        if not data:
            return
        record(data)
        line += data
        while b"\n" in line:
            command, line = line.split(b"\n", 1)
            command = command.strip().decode("ascii", "replace")
            if command.startswith("DIST,"):
                mode = int(command[5:])
                next_reading = time.monotonic() + args.interval if mode else None
            elif command == "STOP":
                mode, next_reading = 0, None
            elif command == "VER":
                send("V%s\r" % args.version)


def main():
    p = argparse.ArgumentParser(description="Stand-in total station board on stdin/stdout.")
    p.add_argument("board", choices=["angle", "distance"])
    p.add_argument("--v", type=float, default=90.0, help="vertical (zenith) angle, degrees")
    p.add_argument("--h", type=float, default=0.0, help="horizontal angle, degrees")
    p.add_argument("--turn", type=float, default=0.0, help="degrees added to the horizontal angle after each answer")
    p.add_argument("--dist", type=float, default=100.0, help="slope distance, m")
    p.add_argument("--step", type=float, default=0.0, help="metres added to the distance after each reading")
    p.add_argument("--interval", type=float, default=0.2, help="seconds a reading takes")
    p.add_argument("--version", default="1.0", help="version text")
    p.add_argument("--record", help="append what the program sends to this file")
    args = p.parse_args()
    out = open(args.record, "ab") if args.record else None

    def record(data):
        if out:
            out.write(data)
            out.flush()

    (angle if args.board == "angle" else distance)(args, record)


if __name__ == "__main__":
    main()
