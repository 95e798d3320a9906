#!/usr/bin/env bash
# Builds and starts the site as start.sh does, runs the tests in tests/ against it, then stops it.
cd "$(dirname "$0")"
./start.sh &
site=$!
trap 'kill $site; wait $site' EXIT
for i in $(seq 300); do
    curl -sf -o /dev/null --max-time 60 http://127.0.0.1:8080/SQSSample.aspx && break
    kill -0 $site 2>/dev/null || exit 1
    sleep 1
done
dotnet test tests
