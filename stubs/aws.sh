#!/usr/bin/env bash
# Stand-in for Amazon SQS and S3: the moto server of the machine's python3 on 127.0.0.1:5000,
# with the bucket sample-files-bucket that the S3 page writes to. Runs until stopped.
python3 -m moto.server -H 127.0.0.1 -p 5000 &
trap 'kill $!' EXIT
until curl -s -o /dev/null http://127.0.0.1:5000/; do sleep 0.2; done
curl -s -X PUT http://127.0.0.1:5000/sample-files-bucket >/dev/null
wait
