# Stand-in for Exchange Web Services (not the real server): answers the one request the site sends,
# a SOAP CreateItem, with NoError and keeps each request body as a file in the folder given as argument.
#   python3 stubs/ews.py PORT FOLDER
import os, sys, time
from http.server import BaseHTTPRequestHandler, HTTPServer

FOLDER = sys.argv[2]
RESPONSE = ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>'
            '<m:CreateItemResponse xmlns:m="http://schemas.microsoft.com/exchange/services/2006/messages"><m:ResponseMessages>'
            '<m:CreateItemResponseMessage ResponseClass="Success"><m:ResponseCode>NoError</m:ResponseCode><m:Items/>'
            '</m:CreateItemResponseMessage></m:ResponseMessages></m:CreateItemResponse></s:Body></s:Envelope>').encode()

class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if b"CreateItem" not in body:
            self.send_response(400); self.end_headers(); return
        os.makedirs(FOLDER, exist_ok=True)
        with open(os.path.join(FOLDER, "%d.xml" % time.time_ns()), "wb") as f:
            f.write(body)
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(RESPONSE)))
        self.end_headers()
        self.wfile.write(RESPONSE)

HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
