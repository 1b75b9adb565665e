#!/usr/bin/env bash
# Installs what the build, the tests and the programs need on a new Debian machine:
# Mono (runs the net48 programs and tests), Xvfb (windows without a screen), and the NuGet packages.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null 2>&1 || need+=(mono-complete)
command -v xvfb-run >/dev/null 2>&1 || need+=(xvfb xauth)
if [ ${#need[@]} -gt 0 ]; then
    SUDO=""; [ "$(id -u)" -ne 0 ] && SUDO=sudo
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq "${need[@]}" >/dev/null
fi
# Blob storage of the SpeechDrive replacement (stubs/SpeechDriveServer/start.sh).
command -v azurite-blob >/dev/null 2>&1 || npm install -g --silent azurite@3.37.0
dotnet restore SpeechExec.sln -nologo -v q
