/*
 * Finds the how-to-play window's close button by its child path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WhatPlay : UIBase
{
    protected Button m_close;
    public override void Init()
    {
        m_close = transform.Find("m_close").GetComponent<Button>();
    }
}
