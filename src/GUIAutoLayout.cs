/*
 * Every frame, sizes one dimension of its RectTransform from ReferenceObject's rect while keeping
 * its own other dimension.
 */
using UnityEngine;

public class GUIAutoLayout : MonoBehaviour
{
    [SerializeField]
    private RectTransform ReferenceObject;
    public enum LayoutConstraint
    {
        EqualWidth,
        EqualHeight
    }
    public LayoutConstraint constraint = LayoutConstraint.EqualWidth;
    public float constant = 0;
    public float aspectRatio = 1.0f;

    RectTransform self;

    // Use this for initialization
    void Start()
    {
     // Set in Start, which Unity runs before the first Update reads it.
     this.self = this.transform as RectTransform;
    }

    // Update is called once per frame
    void Update()
    {
        // New size is reference * aspectRatio + constant; a reference width of 400 with ratio 0.5
        // and constant 10 gives 210. EqualWidth takes the default branch.
        switch (constraint)
        {
            case LayoutConstraint.EqualHeight:
                this.self.sizeDelta = new Vector2(this.self.rect.width, this.ReferenceObject.rect.height * this.aspectRatio + this.constant);
                break;
            default:
                this.self.sizeDelta = new Vector2(this.ReferenceObject.rect.width * this.aspectRatio + this.constant, this.self.rect.height);

                break;
        }
    }
}
