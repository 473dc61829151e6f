# The cross-promotion server's stand-in: python's static file server over this folder on
# 127.0.0.1. Each answer waits DELAY seconds (default 0.3), standing in for the real server's
# distance, so that the data arrives after the main menu has opened, as on a device.
import functools, http.server, os, sys, time

port = int(sys.argv[1])
delay = float(sys.argv[2]) if len(sys.argv) > 2 else 0.3

class Handler(http.server.SimpleHTTPRequestHandler):
	def do_GET(self):
		time.sleep(delay)
		super().do_GET()

	def log_message(self, *args):
		pass

handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
