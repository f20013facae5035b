#!/usr/bin/env python3
"""Stand-in for the studio's more-games list server.

Serves the files of a folder by the path of the URL asked for, so the game's own URLs work when
http_proxy points here: a request for http://host/boxdashgame/moregames.php?... gets the file
FOLDER/boxdashgame/moregames.php. Usage: moregames_server.py PORT FOLDER
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        root = os.path.realpath(sys.argv[2])
        path = os.path.realpath(os.path.join(root, urllib.parse.urlsplit(self.path).path.lstrip("/")))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
