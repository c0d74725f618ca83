#!/usr/bin/env bash
# Builds everything and runs all tests. Starts MariaDB and loads 001_Resources/schema.sql
# (as the database's root, so run it as root), and starts Xvfb on :99 when no display is set.
set -euo pipefail
cd "$(dirname "$0")"

if ! mysqladmin ping --silent 2>/dev/null; then
	service mariadb start >/dev/null
fi
mysql < 001_Resources/schema.sql

if [ -z "${DISPLAY:-}" ]; then
	export DISPLAY=:99
	if [ ! -e /tmp/.X11-unix/X99 ]; then
		Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
		for i in $(seq 50); do [ -e /tmp/.X11-unix/X99 ] && break; sleep 0.1; done
	fi
fi

dotnet test Veldaria.sln
