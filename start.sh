#!/usr/bin/env bash
# Starts the API stand-in on 127.0.0.1 and the app in the phone stand-in pointed at it.
# Usage: ./start.sh [--tablet|--desktop]   (port: API_PORT, default 5080)
set -euo pipefail
cd "$(dirname "$0")"
porta="${API_PORT:-5080}"
dotnet build stubs/Api -v q -nologo >/dev/null
dotnet build stubs/Phone -v q -nologo >/dev/null
dotnet stubs/Api/bin/Debug/net10.0/Api.dll "$porta" >/dev/null &
trap 'kill $!' EXIT
sleep 2
S9_API_URL="http://127.0.0.1:$porta/api" dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll "$@"
