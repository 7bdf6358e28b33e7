// Stand-in for the game's purchase class, a billing service: it answers unpaid, so count stays 0, the
// default camel skin. Only a test's own call sets it.
public class inappurchase
{
    public static int count;
}
