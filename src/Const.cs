using UnityEngine;

/// <summary>
/// File khai bao cac bien khai bao dung chung
/// </summary>
public class Const {

    public const int _moneylikefb = 100 ; 

    public const int _moneysharefb = 50 ;

    public const int _moneyinvitefb = 1 ;
    
    /// <summary>
    /// Seconds between ad displays; a float, so fractional intervals work.
    /// </summary>
    public const float timeShowAds = 90;
}
