#!/usr/bin/env python3
"""Stand-in for the websites and the update server the programs reach (see README, stubs/web).

An HTTP server on 127.0.0.1 that serves files from a folder by host and path: a request for
http://HOST/PATH answers FOLDER/HOST/PATH. It takes proxy requests (absolute URI in the request
line) and direct requests (host from the Host header, port dropped). An unknown file answers 404.
A file named PATH?QUERY (the query as sent) answers that query before PATH does; a folder answers its
index.html; POST answers as GET.

https: a CONNECT HOST:PORT request is answered 200, then the tunnel is served as TLS with a
certificate for HOST signed by a local test CA, and https://HOST/PATH answers FOLDER/HOST/PATH too.
The CA is made on first start in CADIR (default: stubs-web-ca in the temp dir) as CADIR/ca.pem +
ca.key; host certificates are made there when first asked for. Callers trust CADIR/ca.pem (Mono:
`cert-sync --user CADIR/ca.pem`). Nothing of it is kept in the repository.

    python3 web.py PORT FOLDER [CADIR]
"""
import mimetypes
import os
import ssl
import subprocess
import sys
import tempfile
import threading
import warnings
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit


class CA:
    """The local test CA: makes itself and per-host certificates with openssl."""

    def __init__(self, folder):
        self.folder = folder
        self.lock = threading.Lock()
        self.contexts = {}
        os.makedirs(folder, exist_ok=True)
        self.pem = os.path.join(folder, "ca.pem")
        self.key = os.path.join(folder, "ca.key")
        if not os.path.isfile(self.pem):
            self.openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                         "-subj", "/CN=stubs-web test CA", "-keyout", self.key, "-out", self.pem,
                         "-addext", "basicConstraints=critical,CA:TRUE",
                         "-addext", "keyUsage=critical,keyCertSign,cRLSign")

    def openssl(self, *args):
        subprocess.run(("openssl",) + args, check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)

    def context(self, host):
        """A server TLS context with a certificate for host (made once)."""
        with self.lock:
            if host in self.contexts:
                return self.contexts[host]
            safe = "".join(c for c in host if c.isalnum() or c in ".-") or "host"
            key, csr, crt = (os.path.join(self.folder, safe + e) for e in (".key", ".csr", ".pem"))
            if not os.path.isfile(crt):
                ext = os.path.join(self.folder, safe + ".ext")
                alt = ("IP:" if safe.replace(".", "").isdigit() else "DNS:") + safe
                with open(ext, "w") as f:
                    f.write("subjectAltName=%s\nbasicConstraints=CA:FALSE\n"
                            "keyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n" % alt)
                self.openssl("req", "-new", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=" + safe,
                             "-keyout", key, "-out", csr)
                self.openssl("x509", "-req", "-in", csr, "-CA", self.pem, "-CAkey", self.key,
                             "-CAcreateserial", "-days", "825", "-sha256", "-extfile", ext, "-out", crt)
            ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
            # the code asks for TLS 1.0 on some requests (ServicePointManager.SecurityProtocol = Tls)
            with warnings.catch_warnings():
                warnings.simplefilter("ignore", DeprecationWarning)
                ctx.minimum_version = ssl.TLSVersion.TLSv1
            ctx.set_ciphers("DEFAULT:@SECLEVEL=0")
            ctx.load_cert_chain(crt, key)
            self.contexts[host] = ctx
            return ctx


class Handler(BaseHTTPRequestHandler):
    folder = "."
    ca = None
    protocol_version = "HTTP/1.1"

    def target(self):
        """(host, path, query) of the request, from an absolute URI or from the Host header."""
        if self.path.startswith("http://") or self.path.startswith("https://"):
            url = urlsplit(self.path)
            return url.hostname or "", url.path or "/", url.query
        host = urlsplit("//" + (self.headers.get("Host") or "")).hostname or ""
        url = urlsplit(self.path)
        return host, url.path or "/", url.query

    def file_for(self, host, path):
        root = os.path.realpath(self.folder)
        name = os.path.realpath(os.path.join(root, host.lower(), unquote(path).lstrip("/")))
        if os.path.isdir(name):
            name = os.path.join(name, "index.html")
        if not name.startswith(root + os.sep) or not os.path.isfile(name):
            return None
        return name

    def answer(self, with_body):
        length = int(self.headers.get("Content-Length") or 0)
        if length:
            self.rfile.read(length)
        host, path, query = self.target()
        name = (self.file_for(host, path + "?" + query) if query else None) or self.file_for(host, path)
        if name is None:
            self.send_error(404)
            return
        with open(name, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", mimetypes.guess_type(name.split("?")[0])[0] or "application/octet-stream")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if with_body:
            self.wfile.write(body)

    def do_GET(self):
        self.answer(True)

    def do_HEAD(self):
        self.answer(False)

    def do_POST(self):
        self.answer(True)

    def do_CONNECT(self):
        host = self.path.rsplit(":", 1)[0].strip("[]")
        self.send_response(200, "Connection established")
        self.end_headers()
        self.wfile.flush()
        try:
            tls = self.ca.context(host).wrap_socket(self.connection, server_side=True)
        except (ssl.SSLError, OSError) as e:
            self.log_message("tls with %s failed: %s", host, e)
            self.close_connection = True
            return
        # go on serving the requests inside the tunnel (relative paths, Host header)
        self.connection = tls
        self.rfile = tls.makefile("rb", self.rbufsize)
        self.wfile = tls.makefile("wb", 0)
        self.close_connection = False

    def log_message(self, format, *args):
        sys.stderr.write("web: %s\n" % (format % args))


def main():
    port, folder = int(sys.argv[1]), sys.argv[2]
    Handler.folder = folder
    Handler.ca = CA(sys.argv[3] if len(sys.argv) > 3 else os.path.join(tempfile.gettempdir(), "stubs-web-ca"))
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("web: serving %s on 127.0.0.1:%d (CA %s)" % (folder, port, Handler.ca.pem), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
