/*
 * Check before a promotion or a share. PROMOTION shows nothing and at once reports whether any
 * internet connection exists. SHARE shows this popup while the share render texture is shared with
 * the text field, then hides it and reports whether the share succeeded.
 */
using System;
using UnityEngine;
using Melvero.Platform;

namespace Melvero.Application.Popups
{
    public class Process : Screens.Screen
    {
        public enum Type
        {
            PROMOTION,
            SHARE,
        }

        [Header("Process settings")]
        public string text;

        public virtual void Show(Type type, Action<bool> callback)
        {
            switch (type)
            {
                case Type.PROMOTION:
                    callback(Internet.Status() != Internet.Type.NONE);
                    break;
                case Type.SHARE:
                    Show();
                    Media.Share(controller.shareRenderTexture, text, shared =>
                    {
                        Hide();
                        callback(shared);
                    });
                    break;
            }
        }
    }
}
