/*
 * Shows a grade badge by loading the sprite named after the grade number, such as
 * textures/lucky/2, and sizing the image to that sprite.
 */
using CoffeeBean;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class BugGradeController : MonoBehaviour
{
    public Image iconImage;

    public void SetGrade(int grade)
    {
        iconImage.sprite = Resources.Load<Sprite>($"textures/lucky/{grade}");
        iconImage.SetNativeSize();
    }
}
