#!/usr/bin/env python3
# Stand-in for an NTRIP caster (NTRIP 1.0), the RTK correction server that 005's network window
# (FrmGPRSSet) lists mount points from and takes corrections from, on 127.0.0.1.
#   GET / ...           -> "SOURCETABLE 200 OK", one STR record per --mount, "ENDSOURCETABLE".
#   GET /<mount> ...    -> "ICY 200 OK" when the Basic authorization is --user:--password and the
#                          mount exists, else "HTTP/1.0 401 Unauthorized"; then, every --interval
#                          seconds, an RTCM 3 message 1005 (the mount's station position, ECEF,
#                          CRC-24Q) is streamed, and each NMEA GGA line the client sends is appended
#                          to --record. With --drop N each stream goes silent after N seconds, as a link lost in
#                          the mobile network: neither side's data passes any more.
# A mount is NAME:LAT:LON[:NMEA]; NMEA is the record's nmea field (default 1).
#
#   python3 stubs/ntrip/ntrip_caster.py --port 2101 --user qsurvey --password secret --mount RTCM32:30.5:114.25:U
#
# With --port 0 the system picks the port; the first line on stderr names it.
import argparse
import base64
import math
import socket
import sys
import threading
import time


def crc24q(data):
    crc = 0
    for b in data:
        crc ^= b << 16
        for _ in range(8):
            crc <<= 1
            if crc & 0x1000000:
                crc ^= 0x1864CFB
    return crc & 0xFFFFFF


def bits(fields):
    """Packs (value, width) pairs MSB first, two's complement for negatives."""
    n, total = 0, 0
    for value, width in fields:
        n = (n << width) | (value & ((1 << width) - 1))
        total += width
    pad = (-total) % 8
    return (n << pad).to_bytes((total + pad) // 8, "big")


def msg1005(station, lat, lon, height=0.0):
    a, f = 6378137.0, 1 / 298.257223563
    e2 = f * (2 - f)
    b, l = math.radians(lat), math.radians(lon)
    n = a / math.sqrt(1 - e2 * math.sin(b) ** 2)
    x = (n + height) * math.cos(b) * math.cos(l)
    y = (n + height) * math.cos(b) * math.sin(l)
    z = (n * (1 - e2) + height) * math.sin(b)
    body = bits([(1005, 12), (station, 12), (0, 6), (1, 1), (0, 1), (0, 1), (0, 1),
                 (round(x * 10000), 38), (0, 1), (0, 1), (round(y * 10000), 38), (0, 2), (round(z * 10000), 38)])
    frame = bytes([0xD3, len(body) >> 8, len(body) & 0xFF]) + body
    return frame + crc24q(frame).to_bytes(3, "big")


class Caster:
    def __init__(self, args):
        self.args = args
        self.mounts = {}
        for m in args.mount:
            parts = m.split(":")
            self.mounts[parts[0]] = (float(parts[1]), float(parts[2]), parts[3] if len(parts) > 3 else "1")
        self.lock = threading.Lock()

    def table(self):
        lines = ""
        for name, (lat, lon, nmea) in self.mounts.items():
            lines += "STR;%s;%s;RTCM 3.2;1005(%g);2;GPS;QSurvey;CHN;%.2f;%.2f;%s;0;stand-in;none;B;N;9600;\r\n" % (
                name, name, self.args.interval, lat, lon, nmea)
        lines += "ENDSOURCETABLE\r\n"
        return ("SOURCETABLE 200 OK\r\nServer: NTRIP stand-in\r\nContent-Type: text/plain\r\nContent-Length: %d\r\n\r\n"
                % len(lines) + lines).encode("ascii")

    def record(self, line):
        if self.args.record and line.lstrip("$")[2:6] == "GGA,":
            with self.lock, open(self.args.record, "a") as f:
                f.write(line + "\n")

    def serve(self, conn):
        conn.settimeout(0.2)
        buf = b""
        try:
            while b"\r\n\r\n" not in buf:
                try:
                    chunk = conn.recv(4096)
                except socket.timeout:
                    continue
                if not chunk:
                    return
                buf += chunk
            head, _, rest = buf.partition(b"\r\n\r\n")
            lines = head.decode("latin-1").split("\r\n")
            path = lines[0].split(" ")[1] if len(lines[0].split(" ")) > 1 else "/"
            auth = ""
            for line in lines[1:]:
                if line.lower().startswith("authorization: basic "):
                    auth = base64.b64decode(line[21:].strip()).decode("latin-1")
            mount = path.lstrip("/")
            if mount == "":
                conn.sendall(self.table())
                return
            if mount not in self.mounts or auth != self.args.user + ":" + self.args.password:
                conn.sendall(b"HTTP/1.0 401 Unauthorized\r\nServer: NTRIP stand-in\r\nWWW-Authenticate: Basic realm=\"/" + mount.encode() + b"\"\r\n\r\n")
                return
            conn.sendall(b"ICY 200 OK\r\n")
            lat, lon, _ = self.mounts[mount]
            station = sum(mount.encode()) % 4096
            start = time.time()
            next_send = start
            pending = rest
            while True:
                if self.args.drop > 0 and time.time() - start >= self.args.drop:
                    # The link is lost as in a mobile network: nothing more arrives either way,
                    # and the socket stays open until the client closes it.
                    conn.settimeout(None)
                    while conn.recv(4096):
                        pass
                    return
                now = time.time()
                if now >= next_send:
                    conn.sendall(msg1005(station, lat, lon))
                    next_send = now + self.args.interval
                try:
                    chunk = conn.recv(4096)
                    if not chunk:
                        return
                    pending += chunk
                except socket.timeout:
                    pass
                while b"\n" in pending:
                    line, _, pending = pending.partition(b"\n")
                    self.record(line.decode("latin-1").strip())
        except OSError:
            pass
        finally:
            conn.close()


def main():
    p = argparse.ArgumentParser(description=__doc__)
    p.add_argument("--port", type=int, default=2101)
    p.add_argument("--user", default="qsurvey")
    p.add_argument("--password", default="pass")
    p.add_argument("--mount", action="append", default=[], help="NAME:LAT:LON[:NMEA], repeatable")
    p.add_argument("--interval", type=float, default=1.0)
    p.add_argument("--drop", type=float, default=0, help="seconds after which each stream goes silent")
    p.add_argument("--record", help="file the GGA lines from clients are appended to")
    args = p.parse_args()
    srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(("127.0.0.1", args.port))
    srv.listen(5)
    sys.stderr.write("NTRIP caster on 127.0.0.1:%d\n" % srv.getsockname()[1])
    sys.stderr.flush()
    caster = Caster(args)
    while True:
        conn, _ = srv.accept()
        threading.Thread(target=caster.serve, args=(conn,), daemon=True).start()


if __name__ == "__main__":
    main()
