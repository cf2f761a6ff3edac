// The tests' typed input: lines run through the start one after another; returns what they showed.
public static class Typed
{
	public static string Play(params string[] lines)
	{
		string shown = "";
		foreach (string line in lines) { shown += Program.Execute(line); }
		return shown;
	}
}
