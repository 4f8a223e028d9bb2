// The start: does the host's part, reading one command a line from standard input.
string line;
Host.Start(args);
while ((line = System.Console.ReadLine()) != null)
	Host.Run(line);
