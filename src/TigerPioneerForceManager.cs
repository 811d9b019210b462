/*
 * Adds tighter distance bands to ForceManager's forward impulse choices. It uses the inherited
 * CalculateDistance, FMFaceDir and ApplyForce, so the push follows facing and is zero without a
 * target.
 */
using UnityEngine;

public class TigerPioneerForceManager : ForceManager
{
    #region 持续前进时遇敌减速独属方法

    /// <summary>
    /// The bands are: up to 15 gives force1, up to 30 gives force2, up to 50 gives force3, and
    /// farther gives force4; for example, 40 gives force3. Unlike the base DistanceForce4, the
    /// closest band still pushes.
    /// </summary>
    public Vector2 TGDistanceForce4()
    {
        // 当距离<=15时
        if (CalculateDistance() <= 15)
        {
            return ApplyForce(FMFaceDir, 1);
        }
        // 当距离<=30时
        else if (CalculateDistance() <= 30)
        {
            Debug.Log("40-80");
            return ApplyForce(FMFaceDir, 2);
        }
        // 当距离<=50时
        else if (CalculateDistance() <= 50)
        {
            Debug.Log("80-120");
            return ApplyForce(FMFaceDir, 3);
        }
        // 当距离>50时
        else
        {
            return ApplyForce(FMFaceDir, 4);
        }
    }

    public Vector2 TGDistanceForce3()
    {
        // 当距离<=10时
        if (CalculateDistance() <= 10)
        {
            // Up to 10 gives no push; farther gives force3.
            return ApplyForce(FMFaceDir, 0);
        }
        else
        {
            return ApplyForce(FMFaceDir, 3);
        }
    }

    // 虎秃特有
    public Vector2 TGDistanceForce2()
    {
        // 当距离<=10时
        if (CalculateDistance() <= 10)
        {
            // Within 10, forceType 0 gives a zero vector, so no push is applied.
            return ApplyForce(FMFaceDir, 0);
        }
        else
        {
            return ApplyForce(FMFaceDir, 2);
        }
    }

    // 朝着人物向前方应用指定距离的结束力
    public void XTPFrontDistanceForce4()
    {
        rb.AddForce(TGDistanceForce4(), ForceMode2D.Impulse);
    }

    public void XTPFrontDistanceForce3()
    {
        rb.AddForce(TGDistanceForce3(), ForceMode2D.Impulse);
    }

    // 虎秃特有
    public void XTPFrontDistanceForce2()
    {
        rb.AddForce(TGDistanceForce2(), ForceMode2D.Impulse);
    }

    #endregion
}
