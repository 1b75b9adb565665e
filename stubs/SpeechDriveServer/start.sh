#!/usr/bin/env bash
# Starts the replacement of the SpeechDrive servers: blob storage (azurite, in memory) and the broker and regional
# service (SpeechDriveServer.exe under Mono, built with the solution). Runs until its standard input closes (or Ctrl-C).
# Usage: start.sh [service port] [blob port] [accounts file]; free ports are picked when none are given.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
free_port() { python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }
port=${1:-$(free_port)}
blob=${2:-$(free_port)}
azurite-blob --inMemoryPersistence --skipApiVersionCheck --disableTelemetry --silent --blobHost 127.0.0.1 --blobPort "$blob" >/dev/null 2>&1 &
azurite=$!
trap 'kill $azurite 2>/dev/null' EXIT INT TERM
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$blob") 2>/dev/null && break; sleep 0.1; done
mono "$here/bin/Debug/SpeechDriveServer.exe" "$port" "http://127.0.0.1:$blob/devstoreaccount1" "${3:-$here/accounts.xml}"
