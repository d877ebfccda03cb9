#!/usr/bin/env python3
"""Stand-in for the IDE (a host that is not rebuilt): sends each line typed (SER:<n>, PORT?,
VMAP:<path>, CLOSE) to the program's pipe "RTCU-instex" and prints what the program answers.
On Mono the pipe is the Unix socket CoreFxPipe_RTCU-instex in the temporary folder."""
import os, socket, sys, tempfile

path = os.path.join(os.environ.get("TMPDIR") or tempfile.gettempdir(), "CoreFxPipe_RTCU-instex")
pipe = socket.socket(socket.AF_UNIX, socket.SOCK_STREAM)
pipe.connect(path)
replies = pipe.makefile("r")
for line in sys.stdin:
    pipe.sendall(line.strip().encode() + b"\n")
    if line.strip() == "PORT?":
        print(replies.readline().strip(), flush=True)
