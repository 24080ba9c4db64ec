#!/usr/bin/env python3
# Stand-in for the packet-forwarding server that the GPRS link logs in to (010 FrmGPRSSet and
# SocketStream), on 127.0.0.1. Frames both ways are "$$" + two head letters, the data length (two
# bytes, low first), the data, the XOR of the bytes from the third up to the last data byte, CR LF.
# A client registers with 41 data bytes (user name from byte 27) and is answered "$$NR"; it logs in
# with 42 data bytes (user name from byte 1, the hex MD5 of the password from byte 10) and is
# answered "$$NL". The answer's one data byte is 0 when the user is --user (and, for the login, the
# password is --password), 1 otherwise. Once logged in, a client gets what arrives on the server's
# stdin (e.g. a receiver's NMEA or a base station's corrections); what it sends goes to stdout.
#
#   python3 stubs/receiver/nmea_receiver.py --lat 30.5 --lon 114.5 | python3 stubs/forwarder/forward_server.py --port 5001
#
# With --port 0 the system picks the port; the first line on stderr names it.
import argparse
import hashlib
import os
import socket
import sys
import threading


def frame(head, data):
    body = head + bytes([len(data) & 0xFF, len(data) >> 8]) + data
    x = 0
    for b in body[2:]:
        x ^= b
    return body + bytes([x]) + b"\r\n"


def name(data):
    return data.split(b"\0")[0].decode("latin-1")


class Server:
    def __init__(self, args):
        self.args = args
        self.lock = threading.Lock()
        self.clients = []

    def answer(self, data):
        """The reply head and status for one frame's data, or None for a frame of no known kind."""
        if len(data) == 41:
            return b"$$NR", name(data[27:36]) == self.args.user
        if len(data) == 42:
            md5 = hashlib.md5(self.args.password.encode("gbk")).hexdigest().encode("ascii")
            return b"$$NL", name(data[1:10]) == self.args.user and data[10:42] == md5
        return None

    def serve(self, conn):
        buf = b""
        logged_in = False
        try:
            while True:
                chunk = conn.recv(4096)
                if not chunk:
                    break
                if logged_in:
                    sys.stdout.buffer.write(chunk)
                    sys.stdout.buffer.flush()
                    continue
                buf += chunk
                while True:
                    start = buf.find(b"$$")
                    if start < 0 or len(buf) - start < 6:
                        break
                    size = buf[start + 4] + buf[start + 5] * 256
                    if len(buf) - start < size + 7:
                        break
                    whole = buf[start:start + size + 7]
                    buf = buf[start + size + 7:]
                    x = 0
                    for b in whole[2:-1]:
                        x ^= b
                    reply = self.answer(whole[6:-1]) if x == whole[-1] else None
                    if reply is None:
                        continue
                    head, ok = reply
                    conn.sendall(frame(head, bytes([0 if ok else 1])))
                    if ok and head == b"$$NL":
                        logged_in = True
                        with self.lock:
                            self.clients.append(conn)
                        buf = b""
                        break
        except OSError:
            pass
        finally:
            with self.lock:
                if conn in self.clients:
                    self.clients.remove(conn)
            conn.close()

    def forward(self):
        while True:
            data = os.read(0, 4096)
            if not data:
                return
            with self.lock:
                for conn in list(self.clients):
                    try:
                        conn.sendall(data)
                    except OSError:
                        self.clients.remove(conn)


def main():
    p = argparse.ArgumentParser(description="Stand-in packet-forwarding server on 127.0.0.1: logs clients in, then hands them stdin.")
    p.add_argument("--port", type=int, default=5001, help="TCP port (0: any free port)")
    p.add_argument("--user", default="qsurvey", help="the user name it accepts")
    p.add_argument("--password", default="pass", help="the password it accepts")
    args = p.parse_args()
    server = Server(args)
    listener = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    listener.bind(("127.0.0.1", args.port))
    listener.listen(8)
    sys.stderr.write("listening 127.0.0.1:%d\n" % listener.getsockname()[1])
    sys.stderr.flush()
    threading.Thread(target=server.forward, daemon=True).start()
    while True:
        conn, _ = listener.accept()
        threading.Thread(target=server.serve, args=(conn,), daemon=True).start()


if __name__ == "__main__":
    main()
