/*
 * Supplies fixed table-layout vectors per seat index through bounds-checked getters. Most tables
 * have six entries for indices 0 to 5; the chip-button table has five for 0 to 4, and the
 * sit-button table has five for one-based 1 to 5. An out-of-range index returns Vector3.zero
 * instead of throwing, so a caller cannot tell a bad index from a genuine zero entry. Several
 * getters switch to an alternate table when Base.IOS_IPAD is true.
 */
using Cyrador.Game;
using UnityEngine;

public static class BJGameConfigs
{

    /// <summary>
    /// These start points and betBanker are public and mutable, so any assignment changes them for
    /// all later readers.
    /// </summary>
    public static Vector3 DealPokerFromPos = new Vector3(212, 266, 0);
    public static Vector3 GonePokerFromPos = new Vector3(-230, 310, 0);
    public static Vector3 betBanker = new Vector3(0, 0);
    //筹码下注位置
	static Vector3[] betPos = new Vector3[]
    {
        new Vector3(0, 250, -3),
        new Vector3(358, 150, 0),
        new Vector3(220, 18, 0),
		new Vector3(0, -36, 0),
		new Vector3(-220, 18, 0),
		new Vector3(-358, 150, 0)
         
    };

    public static int betWidth = 20;
    public static int betHeight = 20; 

    //打牌位置
    static Vector3[] seatPose = new Vector3[]{
		new Vector3(0, 250,-5),
		new Vector3(386, 12,-5),
        new Vector3(220, -100,-5),
        new Vector3(0, -156,-5),
        new Vector3(-220, -100,-5),
		new Vector3(-386, 12,-5)
	};
    /// <summary>
    /// 坐下按钮位置
    /// </summary>
    static Vector3[] sitButtonPos = new Vector3[]{
		new Vector3(438,-54,0),		new Vector3(265,-168,0),  new Vector3(4,-199,0),
        new Vector3(-268,-168,0),	new Vector3(-438,-54,0)
	};

    //chipButtonPos
	static Vector3[] chipButtonPos = new Vector3[]{
		new Vector3(-204,-240,0), new Vector3(-100,-264,0), new Vector3(2,-276,0),	new Vector3(102,-264,0),
		new Vector3(204,-242,0)
	};

    //poker 牌堆位置
    static Vector3[] pokerSetPos = new Vector3[]{
		new Vector3(0,170,0),		new Vector3(360,170,0),  new Vector3(195,55,0),
        new Vector3(0,4,0),			new Vector3(-195,55,0),	 new Vector3(-360,170,0)
	};
    //5龙爆庄位置
    static Vector3[] fiveDragonPos = new Vector3[]{
		new Vector3(0,5,8),		new Vector3(9,5,8),  new Vector3(5,2,8),
        new Vector3(0,1,8),		new Vector3(-5,2,8),	 new Vector3(-9,5,8)
	};
    /// <summary>
    /// Used in place of fiveDragonPos only when Base.IOS_IPAD is true; the side entries sit closer
    /// to the centre, for example index 1 at x 7 instead of 9.
    /// </summary>
    static Vector3[] fiveDragonPos_ipad = new Vector3[]{
		new Vector3(0,5,8),		new Vector3(7,5,8),  new Vector3(5,2,8),
        new Vector3(0,1,8),     new Vector3(-4,2,8),	 new Vector3(-7,5,8)
	};

    /// <summary>
    /// All six rotations are equal, so getFiveDragonRot returns the same vector for every valid
    /// index.
    /// </summary>
    static Vector3[] fiveDragonRot = new Vector3[]{
		new Vector3(300,0,0),		new Vector3(300,0,0),  new Vector3(300,0,0),
        new Vector3(300,0,0),		new Vector3(300,0,0),	 new Vector3(300,0,0)
	};
    static Vector3[] BlackjackRot = new Vector3[]{
		new Vector3(0,0,0),		        new Vector3(0,30,353),  new Vector3(7.6f,25,0),
        new Vector3(358,0,0),            new Vector3(0,354,4),	 new Vector3(2,337,7)
	};
    static Vector3[] blackjackPos = new Vector3[]{
		new Vector3(0,2.5f,2.8f),		new Vector3(5.8f,3.5f,4),  new Vector3(3f,1.2f,2.9f),
        new Vector3(0,0.6f,2.5f),		new Vector3(-3f,1.4f,2.6f),	 new Vector3(-5.9f,3.7f,4)
	};
    static Vector3[] blackjackPos_ipad = new Vector3[]{
		new Vector3(0,2.5f,2.8f),		new Vector3(4.6f,3f,4),  new Vector3(2.4f,1.2f,2.9f),
        new Vector3(0,0.6f,2.5f),		new Vector3(-2.4f,1.2f,2.6f),	 new Vector3(-4.6f,3f,4)
	};

    static Vector3[] explosionPos = new Vector3[]{
		new Vector3(0,0.9f,-2),	new Vector3(1.9f,0.9f,-2),	new Vector3(1,0.15f,-2),
        new Vector3(0,0,-2),	new Vector3(-1.1f,0.15f,-2),new Vector3(-2,0.9f,-2)
	};
    static Vector3[] explosionPos_ipad = new Vector3[]{
		new Vector3(0,0.9f,-2),	new Vector3(1.5f,0.6f,-2),	new Vector3(0.9f,0.15f,-2),
        new Vector3(0,0,-2),	new Vector3(-0.9f,0.15f,-2),new Vector3(-1.5f,0.6f,-2)
	};

    /// <summary>
    /// Index 0 holds Vector3.zero, so a valid index 0 and an out-of-range index give the same
    /// result from getSureBetButtonPos.
    /// </summary>
    static Vector3[] sureBetButtonPos = new Vector3[]{
        Vector3.zero,
		new Vector3(358,162,0),		new Vector3(220,30,0),		new Vector3(0,-20,0),
		new Vector3(-220,30,0),		new Vector3(-358,162,0)
	};

    public static Vector3 getSureBetButtonPos(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            return sureBetButtonPos[posIndex];
        }
        return Vector3.zero;
    }

    public static Vector3 getExplosionkPos(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            // The iPad check happens inside the range test, so both device variants share the 0 to
            // 5 limit.
            if (Base.IOS_IPAD)
            {
                return explosionPos_ipad[posIndex];
            }
            return explosionPos[posIndex];
        }
        return Vector3.zero;
    }

    public static Vector3 getBlackjackPos(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            if (Base.IOS_IPAD)
            {
                return blackjackPos_ipad[posIndex];
            }
            return blackjackPos[posIndex];
        }
        return Vector3.zero;
    }

    public static Vector3 getFiveDragonPos(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            if (Base.IOS_IPAD)
            {
                return fiveDragonPos_ipad[posIndex];
            }
            return fiveDragonPos[posIndex];
        }
        return Vector3.zero;
    }
   
    public static Vector3 getFiveDragonRot(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            return fiveDragonRot[posIndex];
        }
        return Vector3.zero;
    }

    public static Vector3 getBlackjackRot(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            return BlackjackRot[posIndex];
        }
        return Vector3.zero;
    }

    //poker牌堆 位置
    public static Vector3 getPokerSetPos(int posIndex)
    {
        if (posIndex >= 0 && posIndex <= 5)
        {
            return pokerSetPos[posIndex];
        }
        return Vector3.zero;
    }
    //筹码 位置
    public static Vector3 getChipPos(int chipIndex)
    {
        // Only five chip buttons exist; index 5, which is valid for the seat tables, returns
        // Vector3.zero here.
        if (chipIndex >= 0 && chipIndex <= 4)
        {
            return chipButtonPos[chipIndex];
        }
        return Vector3.zero;
    }
    /// <summary>
    /// 坐下按钮 位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Vector3 getSitButtonPos(int index)
    {
        // One-based: index 3 returns sitButtonPos[2], which is (4,-199,0), while index 0, which
        // the other seat getters accept, returns Vector3.zero.
        if (index >= 1 && index <= 5)
        {
            return sitButtonPos[index - 1];
        }
        return Vector3.zero;
    }
    //坐下座位信息 位置
    public static Vector3 getSeatPos(int index)
    {
        // Index 0 is the top-centre entry at y 250, as in betPos; the other five run from right
        // (positive x) to left.
        if (index >= 0 && index <= 5)
            return seatPose[index];
        return Vector3.zero;
    }

    public static Vector3 getBetPos(int index)
    {
        if (index >= 0 && index <= 5)
            return betPos[index];
        return Vector3.zero;
    }
}
