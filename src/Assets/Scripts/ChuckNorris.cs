/*
 * Static class whose one method returns at once and does nothing.
 */
using UnityEngine;




public static class ChuckNorris
{
    public static void makeItWork()
    {
        return;
    }
}
