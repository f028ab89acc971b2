/*
 * Checks Rand's bounds and byte filling with fixed and default seeds. The assembly attribute below
 * runs every test class one at a time, since they all share one static scene and GameManager.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RandTests
{
    [Fact]
    public void NextStaysWithinItsBoundsAndRefusesReversedOnes()
    {
        Rand rand = new Rand(1234);
        long value = rand.Next(10, 20);
        Assert.InRange(value, 10, 19);
        Assert.NotEqual(rand.Next(), rand.Next());
        // Reversed bounds and a negative maximum both return -1 instead of a value.
        Assert.Equal(-1, rand.Next(20, 10));
        Assert.Equal(-1, rand.Next(-5));
    }

    [Fact]
    public void NextDoubleIsAFractionAndNextBytesFillsTheBuffer()
    {
        Rand rand = new Rand();
        Assert.InRange(rand.NextDouble(), 0.0, 1.0);
        byte[] buffer = new byte[16];
        new Rand(98765).NextBytes(buffer);
        // One nonzero byte is enough to show the 16-byte buffer was written.
        Assert.Contains(buffer, b => b != 0);
    }
}
