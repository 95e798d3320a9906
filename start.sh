#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:8080, with the AWS stand-in of stubs/, until stopped.
set -e
cd "$(dirname "$0")"
missing=$(for p in mono-complete mono-fastcgi-server4 nginx-light; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi
dotnet build src
export AWS_ENDPOINT_URL=http://127.0.0.1:5000 MONO_IOMAP=all
trap exit INT TERM
trap 'kill $(jobs -p) 2>/dev/null' EXIT
stubs/aws.sh &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c nginx.conf -g 'daemon off;' &
echo "Serving http://127.0.0.1:8080/SQSSample.aspx and http://127.0.0.1:8080/WebForm1.aspx"
wait
