#!/usr/bin/env bash
# Builds everything (content included) and runs the tests:   ./build.sh
# Starts the game or the library's example:                  ./build.sh game | ./build.sh example
# Without a display it runs under Xvfb; without a sound device OpenAL Soft's null driver is used.
set -euo pipefail
cd "$(dirname "$0")"
# The content pipeline runs ffmpeg and ffprobe under these names.
mkdir -p .tools
ln -sf "$(command -v ffmpeg)" .tools/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" .tools/mgcb-ffprobe
export PATH="$PWD/.tools:$PATH"
dotnet tool restore >/dev/null
run() {
  if [ -z "${DISPLAY:-}" ]; then set -- xvfb-run -a -s "-screen 0 1280x720x24" "$@"; fi
  if ! aplay -l >/dev/null 2>&1; then export ALSOFT_DRIVERS=null; fi
  "$@"
}
case "${1:-test}" in
  game) run dotnet run --project GrandmasHouse ;;
  example) run dotnet run --project XNALibrary/example ;;
  test) run dotnet test tests ;;
esac
