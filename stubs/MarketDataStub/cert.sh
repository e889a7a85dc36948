#!/usr/bin/env bash
# Stand-in for the broker's market data service: makes its self-signed certificate for localhost
# once (the key stays out of git) and has Mono trust it for this user.
set -e
cd "$(dirname "$0")"
[ -f localhost.crt ] || openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj /CN=localhost \
  -addext subjectAltName=DNS:localhost -keyout localhost.key -out localhost.crt 2>/dev/null
# Mono files a trusted certificate under its subject's hash: where an older localhost certificate was
# trusted, the first sync drops the file with the old one, and the second adds the new one again
cert-sync --quiet --user localhost.crt
cert-sync --quiet --user localhost.crt
