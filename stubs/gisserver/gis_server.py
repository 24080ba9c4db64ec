#!/usr/bin/env python3
# Stand-in for the GIS data server that 005's network window (FrmGPRSSet, net model "Network RTK")
# logs in to, on 127.0.0.1. Every frame both ways is 1E 1E "ZHDGIS", the frame's whole length
# (int32, little-endian) at byte 8, eight zero bytes, a code (int32) at byte 20, the data, CR LF.
# What the handheld sends, by the code at byte 20:
#   1  login: user name (30 bytes) at 24, hardware number at 54, the password, a type byte. Answered
#      "Authorized", "Unauthorized" (not --user/--password) or "Occupied" (the user is logged in on
#      another connection), as text.
#   2  logout.
#   9  a position (CGpsPointInfo): B, L (radians), h, date, time, HDOP, antenna height, solution;
#      appended to <store>/positions.txt and answered with a frame of code 15 (heartbeat).
#   6  a file upload (FrmUpload) with its function at 24: 1 head (request, length, project and
#      file name), 2 block (position, bytes), 3 cancel. The file grows in <store>/uploads/ and a
#      head for a partly received file resumes it; a cancel drops a partly received file. Answered
#      as the handheld answers the server's own file push (CAnalyzeData): the head with code 6
#      "1002," + request, or "1002,1002," + the length received + request to resume; a block or the
#      cancel with code 7 "CORRECT,", "ERROR," (not at the length received) or "CANCEL,".
#   10, 11, 12  a point, line or area feature's attributes or geometry (FrmDwList): the layer byte,
#      the record number and the attribute text are appended to <store>/features.txt.
#   0x00010013  a query for files (FrmDownLoadFiles): noted in <store>/log.txt.
#   0x00010014  a request for the file named in the data: the file of --files is sent as the
#      server's file push, code 6: function 1 (request, length, path (--push-folder, or empty),
#      name, time), then function 2 blocks of 1024 bytes (position, bytes), each after the
#      handheld's "CORRECT,"; 0x00010006 cancels it (function 3).
#   0  the handheld's answers to a file push (code 6 or 7 at 24, text after).
#   a whole file (the project, dictionary or coordinate system of the work screen's upload) is told
#      by a file name (with a dot) after the code, which is then its length; kept in <store>/.
#
#   python3 stubs/gisserver/gis_server.py --port 9000 --user 1000000000 --password 123456 --store /tmp/gis
#
# With --port 0 the system picks the port; the first line on stderr names it.
import argparse
import os
import socket
import struct
import sys
import threading
import time

MAGIC = b"\x1e\x1eZHDGIS"
BLOCK = 1024


def frame(code, data=b""):
    body = MAGIC + b"\0" * 8 + struct.pack("<i", code) + data + b"\r\n"
    return body[:8] + struct.pack("<i", len(body) + 4) + body[8:]


class Server:
    def __init__(self, args):
        self.args = args
        self.lock = threading.Lock()
        self.users = {}
        os.makedirs(os.path.join(args.store, "uploads"), exist_ok=True)

    def note(self, name, line):
        with self.lock, open(os.path.join(self.args.store, name), "a", encoding="utf-8") as f:
            f.write(line + "\n")


class Client:
    def __init__(self, server, conn):
        self.server = server
        self.conn = conn
        self.user = None
        self.upload = None
        self.push = None

    def send(self, code, data=b""):
        self.conn.sendall(frame(code, data))

    def serve(self):
        buf = b""
        try:
            while True:
                chunk = self.conn.recv(65536)
                if not chunk:
                    break
                buf += chunk
                while True:
                    i = buf.find(MAGIC)
                    if i < 0:
                        buf = buf[-7:]
                        break
                    buf = buf[i:]
                    if len(buf) < 12:
                        break
                    n = struct.unpack_from("<i", buf, 8)[0]
                    if n < 24 or len(buf) >= n and buf[n - 2:n] != b"\r\n":
                        buf = buf[8:]
                        continue
                    if len(buf) < n:
                        break
                    self.handle(buf[:n])
                    buf = buf[n:]
        except OSError:
            pass
        finally:
            self.logout()
            self.conn.close()

    def logout(self):
        with self.server.lock:
            if self.user and self.server.users.get(self.user) is self:
                del self.server.users[self.user]
        self.user = None

    def handle(self, f):
        code = struct.unpack_from("<i", f, 20)[0]
        data = f[24:-2]
        name = f[24:24 + code].decode("utf-8", "replace") if 0 < code < 256 else ""
        if "." in name and name.isprintable() and "/" not in name and "\\" not in name and not name.startswith("."):
            with open(os.path.join(self.server.args.store, name), "wb") as out:
                out.write(f[24 + code:-2])
            self.server.note("log.txt", "file %s" % name)
        elif code == 1:
            self.login(f)
        elif code == 2:
            self.server.note("log.txt", "logout %s" % self.user)
            self.logout()
        elif code == 9:
            b, l, h, date, tm, hdop, ant, sol = struct.unpack_from("<ddfiiffB", f, 24)
            self.server.note("positions.txt", "%s,%08d,%06d,%.9f,%.9f,%.3f,%.2f,%.3f,%d" % (
                self.user, date, tm, b * 180 / 3.141592653589793, l * 180 / 3.141592653589793, h, hdop, ant, sol))
            self.send(15)
        elif code == 6:
            self.file_upload(f)
        elif code in (10, 11, 12):
            at = 29 if code == 10 else 25
            text_len = struct.unpack_from("<i", f, at + 9)[0]
            self.server.note("features.txt", "%d,%d,%d,%s" % (code, f[24], struct.unpack_from("<i", f, at)[0],
                                                              f[-2 - text_len:-2].decode("utf-8")))
        elif code == 0x00010013:
            self.server.note("log.txt", "query %s" % data.hex())
        elif code == 0x00010014:
            self.start_push(data.decode("utf-8"))
        elif code == 0x00010006:
            if self.push:
                self.send(6, struct.pack("<i", 3))
                self.push = None
        elif code == 0:
            self.push_answer(struct.unpack_from("<i", f, 24)[0], f[28:-2])
        else:
            self.server.note("log.txt", "unknown %d" % code)

    def login(self, f):
        user = f[24:54].split(b"\0")[0].decode("utf-8")
        password = self.server.args.password.encode("utf-8")
        ok = user == self.server.args.user and f[58:58 + len(password)] == password and len(f) - 2 - 58 - len(password) >= 1
        with self.server.lock:
            other = self.server.users.get(user)
            if ok and other is not None and other is not self:
                answer = b"Occupied"
            elif ok:
                answer = b"Authorized"
                self.server.users[user] = self
                self.user = user
            else:
                answer = b"Unauthorized"
        self.server.note("log.txt", "login %s %s" % (user, answer.decode()))
        self.conn.sendall(answer + b"\r\n")

    def file_upload(self, f):
        func = struct.unpack_from("<i", f, 24)[0]
        if func == 1:
            req, length = struct.unpack_from("<ii", f, 28)
            n = struct.unpack_from("<h", f, 36)[0]
            project = f[38:38 + n].decode("utf-8")
            m = struct.unpack_from("<h", f, 38 + n)[0]
            name = os.path.basename(f[40 + n:40 + n + m].decode("utf-8").replace("\\", "/"))
            path = os.path.join(self.server.args.store, "uploads", name)
            have = os.path.getsize(path) if os.path.exists(path) else 0
            if have > length:
                have = 0
            open(path, "ab" if have else "wb").close()
            self.upload = (req, length, path)
            self.server.note("log.txt", "upload %s %s %d from %d" % (project, name, length, have))
            self.send(6, (b"1002,1002," + struct.pack("<ii", have, req)) if have else (b"1002," + struct.pack("<i", req)))
        elif func == 2 and self.upload:
            pos = struct.unpack_from("<i", f, 28)[0]
            path = self.upload[2]
            if pos != os.path.getsize(path):
                self.send(7, b"ERROR,")
                return
            with open(path, "ab") as out:
                out.write(f[32:-2])
            self.send(7, b"CORRECT,")
        elif func == 3 and self.upload:
            req, length, path = self.upload
            if os.path.getsize(path) < length:
                os.remove(path)
            self.upload = None
            self.send(7, b"CANCEL,")

    def start_push(self, name):
        path = os.path.join(self.server.args.files or "", os.path.basename(name))
        if not os.path.isfile(path):
            self.server.note("log.txt", "no file %s" % name)
            return
        req = int(time.time()) & 0x7FFFFFFF
        with open(path, "rb") as src:
            content = src.read()
        self.push = [req, content, 0]
        fname = os.path.basename(path).encode("utf-8")
        folder = (self.server.args.push_folder or "").encode("utf-8")
        self.send(6, struct.pack("<iiih", 1, req, len(content), len(folder)) + folder + struct.pack("<h", len(fname)) + fname
                  + struct.pack("<q", int(os.path.getmtime(path))))

    def push_answer(self, kind, text):
        if not self.push:
            return
        req, content, pos = self.push
        if kind == 6 and text.startswith(b"1002,1002,"):
            pos = struct.unpack_from("<i", text, 14)[0]
        elif kind == 6 and text.startswith(b"1002,"):
            pos = 0
        elif kind == 7 and text.startswith(b"CORRECT,"):
            pos += min(BLOCK, len(content) - pos)
        elif kind == 7 and text.startswith(b"ERROR,"):
            pass
        else:
            self.push = None
            return
        self.push[2] = pos
        if pos >= len(content):
            self.server.note("log.txt", "pushed %d bytes" % len(content))
            self.push = None
            return
        self.send(6, struct.pack("<ii", 2, pos) + content[pos:pos + BLOCK])


def main():
    p = argparse.ArgumentParser(description="Stand-in GIS data server (see the head of this file).")
    p.add_argument("--port", type=int, default=9000)
    p.add_argument("--user", default="1000000000")
    p.add_argument("--password", default="123456")
    p.add_argument("--store", default="gisstore", help="folder for what the handhelds send")
    p.add_argument("--files", help="folder of the files the server sends on request")
    p.add_argument("--push-folder", help="the handheld's folder (under its tempdat) named for the files it is sent")
    args = p.parse_args()
    server = Server(args)
    srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(("127.0.0.1", args.port))
    srv.listen(5)
    sys.stderr.write("GIS data server on 127.0.0.1:%d\n" % srv.getsockname()[1])
    sys.stderr.flush()
    while True:
        conn, _ = srv.accept()
        threading.Thread(target=Client(server, conn).serve, daemon=True).start()


if __name__ == "__main__":
    main()
