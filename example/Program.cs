// The start: the host's part of the Unity player.
public static class Program
{
    public static int Main()
    {
        return 0;
    }
}
