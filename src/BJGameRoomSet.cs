/*
 * Declares an empty room type and a shared, untyped static room list.
 */
using System.Collections;

public class BJGameRoom
{

}

public static class BJGameRoomSet
{
    public static ArrayList roomList = new ArrayList();
}
