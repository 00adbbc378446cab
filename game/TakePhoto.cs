using System;
using UnityEngine;

public class TakePhoto : Singleton<TakePhoto>
{
    // 截取 _rect 在 _camera 中的画面; 引擎替身不渲染, 照片是空白的
    public void Shoot(RectTransform _rect, Camera _camera, Action<Texture2D> _action)
    {
        _action(new Texture2D(Screen.width, Screen.height));
    }
}
