#!/usr/bin/env bash
# Installs Mono, its FastCGI server and nginx where mono is missing, then builds the site and runs the tests.
set -e
cd "$(dirname "$0")"
if ! command -v mono > /dev/null; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light
fi
dotnet test tests
