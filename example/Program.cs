// The host (filled in by the start step).
static class Program { static void Main(string[] args) { } }
