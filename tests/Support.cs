using System;
using System.IO;
using Xunit;

// the engine stand-in is one world: tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Output {
    public static string Of(Action action) {
        TextWriter before = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try {
            action();
        } finally {
            Console.SetOut(before);
        }
        return writer.ToString();
    }
}
