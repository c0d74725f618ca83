#!/usr/bin/env bash
# Builds everything and runs all tests. Starts MariaDB and loads 001_Resources/schema.sql
# (as the database's root, so run it as root), and runs the tests under their own Xvfb (xvfb-run)
# when no display is set.
set -euo pipefail
cd "$(dirname "$0")"

if ! mysqladmin ping --silent 2>/dev/null; then
	service mariadb start >/dev/null
fi
mysql < 001_Resources/schema.sql

if [ -n "${DISPLAY:-}" ]; then
	dotnet test Veldaria.sln
else
	xvfb-run -a -s "-screen 0 1024x768x24" dotnet test Veldaria.sln
fi
