#!/usr/bin/env bash
# Stand-in for the broker's market data service: makes its self-signed certificate for localhost
# once (the key stays out of git) and has Mono trust it for this user.
set -e
cd "$(dirname "$0")"
[ -f localhost.crt ] || openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj /CN=localhost \
  -addext subjectAltName=DNS:localhost -keyout localhost.key -out localhost.crt 2>/dev/null
cert-sync --quiet --user localhost.crt
