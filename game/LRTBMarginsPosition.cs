/*
 * Four margin values, read by result pages and cast to int for the native ad call.
 */
using UnityEngine;

// 原生广告的边距, 在预制体上设置
public class LRTBMarginsPosition : MonoBehaviour
{
    public float LeftMargins;
    public float TopMargins;
    public float RightMargins;
    public float BottomMargins;
}
