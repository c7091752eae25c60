// Stands in for the game's server (filled in by the network client step).
static class Program { static void Main(string[] args) { } }
