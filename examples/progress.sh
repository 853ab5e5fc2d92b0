#!/bin/sh
# Saved progress for a device script: levels 1..N won, written as the game saves it (level_progress) into the data folder DIR.
# usage: sh examples/progress.sh N DIR, then UNITY_PERSISTENT_DATA_PATH=DIR dotnet run --project stubs/Player -- script
n=$1
dir=$2
mkdir -p "$dir"
i=1
sep=""
body=""
while [ "$i" -le "$n" ]; do
	body="$body$sep\"level_$i\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}"
	sep=","
	i=$((i + 1))
done
printf '{%s}' "$body" > "$dir/level_progress"
