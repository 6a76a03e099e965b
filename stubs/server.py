#!/usr/bin/env python3
"""Stand-in for the podcast directory web service and for the hosts of feeds and media.

It answers the SOAP (RPC/encoded) members that the program's ppWSDL client calls -- RegisterPodcast,
GetPodcastInfo, GetPodcastInfoByID and SearchByFieldPlus -- on the podcasts registered with it,
kept in a JSON file so that a restart keeps their ids, and every other GET with the file of that
path from a folder. The program reaches it as its HTTP proxy, so the request line holds the whole
URL and any host name ends up here.

    server.py PORT STORE_FILE WEB_FOLDER
"""
import json
import os
import sys
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit
from xml.sax.saxutils import escape

TITLE_LENGTH = 64
INT_FIELDS = ("podcastID", "globalRatingValue", "globalRatingRates", "subscriptions")
ROW_FIELDS = ("podcastID", "title", "rss", "producer", "homepage", "globalRatingValue",
              "globalRatingRates", "subscriptions", "submittedBy", "description", "searchTags",
              "category", "imgURL")
XSI = "{http://www.w3.org/2001/XMLSchema-instance}"


class Directory:
    def __init__(self, path):
        self.path = path
        self.lock = threading.Lock()
        self.podcasts = []
        if os.path.exists(path):
            with open(path) as f:
                self.podcasts = json.load(f)

    def save(self):
        with open(self.path, "w") as f:
            json.dump(self.podcasts, f, indent=1)

    def RegisterPodcast(self, title, rss, producer, homepage, description, category):
        title = (title or "")[:TITLE_LENGTH]
        with self.lock:
            if self.find("title", title) is None:
                row = dict.fromkeys(ROW_FIELDS, "")
                row.update(dict.fromkeys(INT_FIELDS, 0))
                row.update(podcastID=len(self.podcasts) + 1, title=title, rss=rss or "",
                           producer=producer or "", homepage=homepage or "",
                           description=description or "", category=category or "")
                self.podcasts.append(row)
                self.save()

    def GetPodcastInfo(self, title):
        return self.find("title", title)

    def GetPodcastInfoByID(self, podcastID):
        return self.find("podcastID", int(podcastID))

    def SearchByFieldPlus(self, searchField, searchTerms, page, podcastsPerPage):
        fields = ("title", "description", "category") if searchField == "searchTags" else (searchField,)
        terms = [t.lower() for t in searchTerms or [] if t]
        found = [p for p in self.podcasts
                 if any(t in str(p.get(f, "")).lower() for f in fields for t in terms)]
        per_page = max(int(podcastsPerPage), 1)
        start = (max(int(page), 1) - 1) * per_page
        return found[start:start + per_page]

    def find(self, field, value):
        return next((p for p in self.podcasts if p[field] == value), None)


def local(tag):
    return tag.rsplit("}", 1)[-1]


def read_call(body):
    """The method's name and its arguments in order, with arrays (sent by href) as lists."""
    envelope = ET.fromstring(body)
    soap_body = next(e for e in envelope if local(e.tag) == "Body")
    by_id = {e.get("id"): e for e in soap_body.iter() if e.get("id")}
    call = next(e for e in soap_body if not e.get("id"))
    args = []
    for param in call:
        if param.get("href"):
            param = by_id[param.get("href").lstrip("#")]
        if param.get(XSI + "nil") == "true":
            args.append(None)
        elif len(param):
            args.append([item.text or "" for item in param])
        else:
            args.append(param.text or "")
    return local(call.tag), args


def row_xml(tag, row, row_type, fields):
    parts = ['<%s xsi:type="tns:%s">' % (tag, row_type)]
    for field in fields:
        kind = "xsd:int" if field in INT_FIELDS else "xsd:string"
        parts.append('<%s xsi:type="%s">%s</%s>' % (field, kind, escape(str(row.get(field, ""))), field))
    parts.append("</%s>" % tag)
    return "".join(parts)


def result_xml(method, result):
    if method == "RegisterPodcast":
        return ""
    if method == "SearchByFieldPlus":
        items = "".join(row_xml("item", row, "NameDescRow", ("title", "description", "rss", "podcastID"))
                        for row in result)
        return ('<return xsi:type="SOAP-ENC:Array" SOAP-ENC:arrayType="tns:NameDescRow[%d]">%s</return>'
                % (len(result), items))
    if result is None:
        return '<return xsi:nil="true"/>'
    return row_xml("return", result, "PodcastRow", ROW_FIELDS)


def envelope(content):
    return ('<?xml version="1.0" encoding="UTF-8"?>'
            '<SOAP-ENV:Envelope xmlns:SOAP-ENV="http://schemas.xmlsoap.org/soap/envelope/"'
            ' xmlns:SOAP-ENC="http://schemas.xmlsoap.org/soap/encoding/"'
            ' xmlns:xsd="http://www.w3.org/2001/XMLSchema"'
            ' xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"'
            ' xmlns:tns="http://pocketpodcasts.example"'
            ' SOAP-ENV:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/">'
            '<SOAP-ENV:Body>%s</SOAP-ENV:Body></SOAP-ENV:Envelope>' % content)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            method, args = read_call(body)
            if method not in ("RegisterPodcast", "GetPodcastInfo", "GetPodcastInfoByID", "SearchByFieldPlus"):
                raise ValueError("Unknown method " + method)
            result = getattr(self.server.directory, method)(*args)
            content = "<tns:%sResponse>%s</tns:%sResponse>" % (method, result_xml(method, result), method)
            self.reply(200, "text/xml; charset=utf-8", envelope(content).encode("utf-8"))
        except Exception as error:
            fault = ("<SOAP-ENV:Fault><faultcode>SOAP-ENV:Server</faultcode><faultstring>%s</faultstring>"
                     "</SOAP-ENV:Fault>" % escape(str(error)))
            self.reply(500, "text/xml; charset=utf-8", envelope(fault).encode("utf-8"))

    def do_GET(self):
        relative = unquote(urlsplit(self.path).path).lstrip("/")
        path = os.path.realpath(os.path.join(self.server.web_folder, relative))
        if not path.startswith(self.server.web_folder + os.sep) or not os.path.isfile(path):
            self.reply(404, "text/plain", b"Not found")
            return
        with open(path, "rb") as f:
            data = f.read()
        self.reply(200, "text/xml" if path.endswith(".xml") else "application/octet-stream", data)

    def reply(self, status, content_type, data):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    port, store, web_folder = int(sys.argv[1]), sys.argv[2], sys.argv[3]
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.directory = Directory(store)
    server.web_folder = os.path.realpath(web_folder)
    print("directory stand-in on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
