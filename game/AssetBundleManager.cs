/*
 * Declares a parameterless, void-returning delegate type for completion callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using System.Security.Cryptography;

public delegate void AssetBundleLoadCompleteHanler();
