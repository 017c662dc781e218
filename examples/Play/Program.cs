// placeholder: the start is written next
public static class Program { public static void Main() { } }
