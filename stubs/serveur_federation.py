#!/usr/bin/env python3
# Stand-in for the federation's server, for local runs and tests (standard library only).
# GET  /rencontres/<code>.zip serves <dossier>/rencontres/<code>.zip, 404 for an unknown code.
# POST /export (multipart/form-data) stores the file and the form fields in <dossier>/exports/<n>/
# and answers 200, which is what HTTPExportTask takes as success.
# Start: python3 stubs/serveur_federation.py [--port 8080] [--dossier stubs/donnees]
import argparse
import email.parser
import email.policy
import json
import os
import re
from http.server import BaseHTTPRequestHandler, HTTPServer


class Federation(BaseHTTPRequestHandler):
    dossier = None

    def repondre(self, code, corps, type_contenu="text/plain; charset=utf-8"):
        self.send_response(code)
        self.send_header("Content-Type", type_contenu)
        self.send_header("Content-Length", str(len(corps)))
        self.end_headers()
        self.wfile.write(corps)

    def do_GET(self):
        m = re.fullmatch(r"/rencontres/([\w-]+)\.zip", self.path)
        chemin = m and os.path.join(self.dossier, "rencontres", m.group(1) + ".zip")
        if not chemin or not os.path.isfile(chemin):
            return self.repondre(404, b"Rencontre inconnue")
        with open(chemin, "rb") as f:
            self.repondre(200, f.read(), "application/zip")

    def do_POST(self):
        if self.path != "/export":
            return self.repondre(404, b"Adresse inconnue")
        corps = self.rfile.read(int(self.headers["Content-Length"]))
        entete = b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n"
        message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(entete + corps)
        if not message.is_multipart():
            return self.repondre(400, b"multipart/form-data attendu")
        exports = os.path.join(self.dossier, "exports")
        n = 1
        while os.path.exists(os.path.join(exports, str(n))):
            n += 1
        envoi = os.path.join(exports, str(n))
        os.makedirs(envoi)
        champs = {}
        for partie in message.iter_parts():
            nom = partie.get_param("name", header="content-disposition")
            contenu = partie.get_payload(decode=True)
            if partie.get_filename():
                with open(os.path.join(envoi, os.path.basename(partie.get_filename())), "wb") as f:
                    f.write(contenu)
            else:
                champs[nom] = contenu.decode("utf-8")
        with open(os.path.join(envoi, "champs.json"), "w", encoding="utf-8") as f:
            json.dump(champs, f, ensure_ascii=False, indent=1)
        self.repondre(200, b"OK")


if __name__ == "__main__":
    p = argparse.ArgumentParser(description="Stand-in for the federation's server (127.0.0.1 only).")
    p.add_argument("--port", type=int, default=8080)
    p.add_argument("--dossier", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "donnees"))
    a = p.parse_args()
    Federation.dossier = a.dossier
    os.makedirs(os.path.join(a.dossier, "rencontres"), exist_ok=True)
    print("Serveur de la fédération (stand-in) sur http://127.0.0.1:%d, dossier %s" % (a.port, a.dossier), flush=True)
    HTTPServer(("127.0.0.1", a.port), Federation).serve_forever()
