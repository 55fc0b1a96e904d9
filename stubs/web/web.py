#!/usr/bin/env python3
"""Stand-in for the websites and the update server the programs reach (see README, stubs/web).

An HTTP server on 127.0.0.1 that serves files from a folder by host and path: a request for
http://HOST/PATH answers FOLDER/HOST/PATH. It takes proxy requests (absolute URI in the request
line) and direct requests (host from the Host header, port dropped). An unknown file answers 404.

    python3 web.py PORT FOLDER
"""
import mimetypes
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit


class Handler(BaseHTTPRequestHandler):
    folder = "."

    def target(self):
        """(host, path) of the request, from an absolute URI or from the Host header."""
        if self.path.startswith("http://") or self.path.startswith("https://"):
            url = urlsplit(self.path)
            return url.hostname or "", url.path or "/"
        host = urlsplit("//" + (self.headers.get("Host") or "")).hostname or ""
        return host, urlsplit(self.path).path or "/"

    def file_for(self, host, path):
        root = os.path.realpath(self.folder)
        name = os.path.realpath(os.path.join(root, host.lower(), unquote(path).lstrip("/")))
        if not name.startswith(root + os.sep) or not os.path.isfile(name):
            return None
        return name

    def answer(self, with_body):
        host, path = self.target()
        name = self.file_for(host, path)
        if name is None:
            self.send_error(404)
            return
        with open(name, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", mimetypes.guess_type(name)[0] or "application/octet-stream")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if with_body:
            self.wfile.write(body)

    def do_GET(self):
        self.answer(True)

    def do_HEAD(self):
        self.answer(False)

    def log_message(self, format, *args):
        sys.stderr.write("web: %s\n" % (format % args))


def main():
    port, folder = int(sys.argv[1]), sys.argv[2]
    Handler.folder = folder
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("web: serving %s on 127.0.0.1:%d" % (folder, port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
