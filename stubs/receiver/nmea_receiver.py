#!/usr/bin/env python3
# Stand-in for a GNSS receiver on a serial port: run on the far end of a socat pseudo-terminal, it
# writes NMEA GGA, GSA, GSV, RMC, ZDA, GST and VTG with valid checksums for the position it is given,
# once per epoch, and appends what the program sends it to a file (--record). It acknowledges each
# command frame of the receiver's own protocol (ProtocolQuadatiaGps: four head bytes, data length
# low byte first, data, XOR of the bytes from the third to the last data byte, CR LF) with a frame
# of the same head carrying one status byte 0. It keeps app modes (--app, the current one first):
# a line "$#AMODER" is answered "$#AMODER,<current>,<others>,0*hh", and "$#AMODEW,<mode>,0" makes
# that mode the current one and is answered "$#AMODEW,<mode>,0*hh".
#
#   socat pty,link=COM3,raw,echo=0 SYSTEM:'python3 stubs/receiver/nmea_receiver.py --lat 30.5 --lon 114.5 --record sent.log'
#
# (in socat's address a ':' or ',' of the command is written '\:' or '\,').
import argparse
import datetime
import os
import select
import sys
import time


def checksum(body):
    x = 0
    for c in body.encode("ascii"):
        x ^= c
    return x


def sentence(body, bad=False):
    cs = checksum(body) ^ (0xFF if bad else 0)
    return "$%s*%02X\r\n" % (body, cs)


def ack(head):
    body = head + bytes([1, 0, 0])
    x = 0
    for b in body[2:]:
        x ^= b
    return body + bytes([x]) + b"\r\n"


def acks(pending):
    """The acknowledgements for the command frames in pending, and what is left to search."""
    out = b""
    i = 0
    while i + 9 <= len(pending):
        end = i + pending[i + 4] + pending[i + 5] * 256 + 9
        if end <= len(pending) and pending[end - 2:end] == b"\r\n" and all(32 < b < 127 for b in pending[i:i + 4]):
            x = 0
            for b in pending[i + 2:end - 3]:
                x ^= b
            if x == pending[end - 3]:
                out += ack(pending[i:i + 4])
                pending = pending[end:]
                i = 0
                continue
        i += 1
    return out, pending[-1024:]


def app_modes(lines, modes):
    """The answers to the app mode lines ($#AMODER, $#AMODEW) of lines, and what is left of them."""
    out = b""
    *whole, rest = lines.split(b"\n")
    for line in whole:
        line = line.strip().decode("ascii", "replace")
        if line.startswith("$#AMODER"):
            out += sentence("#AMODER,%s,0" % ",".join(modes)).encode("ascii")
        elif line.startswith("$#AMODEW,"):
            mode = line.split(",")[1]
            if mode in modes:
                modes.remove(mode)
                modes.insert(0, mode)
            out += sentence("#AMODEW,%s,0" % mode).encode("ascii")
    return out, rest[-1024:]


def dm(deg, lat):
    a = abs(deg)
    d = int(a)
    m = (a - d) * 60
    text = ("%02d" if lat else "%03d") % d + "%08.5f" % m
    return text, ("N" if deg >= 0 else "S") if lat else ("E" if deg >= 0 else "W")


def parse_sats(text):
    """'PRN:EL:AZ:SNR,...' per epoch, epochs separated by '/'; 'N@' before a set sends it for N
    epochs (the last set repeats)."""
    sets = []
    for group in text.split("/"):
        count, _, group = group.rpartition("@")
        sats = [tuple(int(v) for v in sat.split(":")) for sat in group.split(",") if sat]
        sets.extend([sats] * int(count or 1))
    return sets


def epoch(args, t, sats):
    hms = t.strftime("%H%M%S") + ".00"
    lat, ns = dm(args.lat, True)
    lon, ew = dm(args.lon, False)
    knots = args.speed / 1.852
    used = [str(s[0]).zfill(2) for s in sats][:12]
    pdop, hdop, vdop = args.dop.split(",")
    latsd, lonsd, altsd = args.rms.split(",")
    out = {
        "GGA": "GPGGA,%s,%s,%s,%s,%s,%d,%02d,%s,%.3f,M,%.3f,M,%s,%s" % (
            hms, lat, ns, lon, ew, args.quality, len(sats), hdop, args.height, args.sep, args.age, args.station),
        "GSA": "GPGSA,A,3,%s,%s,%s,%s" % (",".join(used + [""] * (12 - len(used))), pdop, hdop, vdop),
        "RMC": "GPRMC,%s,A,%s,%s,%s,%s,%.2f,%.1f,%s,,,A" % (hms, lat, ns, lon, ew, knots, args.course, t.strftime("%d%m%y")),
        "ZDA": "GPZDA,%s,%s,%s,%s,00,00" % (hms, t.strftime("%d"), t.strftime("%m"), t.strftime("%Y")),
        "GST": "GPGST,%s,0.5,%s,%s,0.0,%s,%s,%s" % (hms, latsd, lonsd, latsd, lonsd, altsd),
        "VTG": "GPVTG,%.1f,T,%.1f,M,%.2f,N,%.2f,K,A" % (args.course, args.course, knots, args.speed),
    }
    text = ""
    for kind in ("GGA", "GSA"):
        text += sentence(out[kind], args.bad == kind)
    groups = [sats[i:i + 4] for i in range(0, len(sats), 4)]
    for n, group in enumerate(groups):
        body = "GPGSV,%d,%d,%02d" % (len(groups), n + 1, len(sats))
        for prn, el, az, snr in group:
            body += ",%02d,%02d,%03d,%02d" % (prn, el, az, snr)
        text += sentence(body, args.bad == "GSV")
    for kind in ("RMC", "ZDA", "GST", "VTG"):
        text += sentence(out[kind], args.bad == kind)
    return text.encode("ascii")


def main():
    p = argparse.ArgumentParser(description="Stand-in GNSS receiver: NMEA for a given position on stdout, what comes in on stdin to --record.")
    p.add_argument("--lat", type=float, required=True, help="latitude, degrees (south negative)")
    p.add_argument("--lon", type=float, required=True, help="longitude, degrees (west negative)")
    p.add_argument("--height", type=float, default=0.0, help="altitude above mean sea level, m")
    p.add_argument("--sep", type=float, default=0.0, help="geoid separation, m")
    p.add_argument("--quality", type=int, default=4, help="GGA fix quality")
    p.add_argument("--age", default="1.0", help="age of corrections")
    p.add_argument("--station", default="0001", help="reference station ID")
    p.add_argument("--sats", default="3:45:120:48,6:30:210:44,12:60:45:50,65:20:300:40",
                   help="PRN:EL:AZ:SNR,... per epoch; '/' starts the next epoch's set, N@ sends a set N times, the last repeats")
    p.add_argument("--dop", default="1.8,1.0,1.5", help="PDOP,HDOP,VDOP")
    p.add_argument("--rms", default="0.010,0.012,0.020", help="latitude, longitude, altitude sigma, m")
    p.add_argument("--speed", type=float, default=0.0, help="speed over ground, km/h")
    p.add_argument("--course", type=float, default=0.0, help="course over ground, degrees")
    p.add_argument("--time", help="UTC of the first epoch, YYYY-MM-DDTHH:MM:SS (default: now)")
    p.add_argument("--interval", type=float, default=1.0, help="seconds between epochs")
    p.add_argument("--epochs", type=int, default=0, help="stop sending after this many (0: never)")
    p.add_argument("--bad", choices=["GGA", "GSA", "GSV", "RMC", "ZDA", "GST", "VTG"],
                   help="send this sentence with a wrong checksum")
    p.add_argument("--record", help="append what the program sends to this file")
    p.add_argument("--app", default="GIS,RTK", help="the receiver's app modes, the current one first")
    args = p.parse_args()

    t = datetime.datetime.strptime(args.time, "%Y-%m-%dT%H:%M:%S") if args.time else datetime.datetime.utcnow()
    sets = parse_sats(args.sats)
    record = open(args.record, "ab") if args.record else None
    sent = 0
    pending = b""
    lines = b""
    modes = args.app.split(",")
    next_epoch = time.monotonic()
    while True:
        sending = args.epochs == 0 or sent < args.epochs
        if sending and time.monotonic() >= next_epoch:
            sys.stdout.buffer.write(epoch(args, t, sets[min(sent, len(sets) - 1)]))
            sys.stdout.buffer.flush()
            sent += 1
            t += datetime.timedelta(seconds=args.interval)
            next_epoch += args.interval
            continue
        wait = max(0.0, next_epoch - time.monotonic()) if sending else None
        ready, _, _ = select.select([0], [], [], wait)
        if ready:
            data = os.read(0, 4096)
            if not data:
                break
            if record:
                record.write(data)
                record.flush()
            reply, pending = acks(pending + data)
            answer, lines = app_modes(lines + data, modes)
            reply += answer
            if reply:
                sys.stdout.buffer.write(reply)
                sys.stdout.buffer.flush()

if __name__ == "__main__":
    main()
