bin/CylaTo.dll: src/*.cs stubs/*.cs
	mkdir -p bin && mcs -t:library -r:System.Web,System.Xml,System.Core -out:$@ $^

run: bin/CylaTo.dll
	fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:9000 & nginx -p $(CURDIR)/ -c nginx.conf

test: bin/CylaTo.dll
	bash tests/run
