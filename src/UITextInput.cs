using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(TouchableObject))]
public class UITextInput : BaseMonoBehaviour
{
    private TouchScreenKeyboard _keyboard; 
    private bool _active = false;

    public string defaultText=string.Empty;
    public TextSprite textSprite;
    public Sprite curso;

    [HideInInspector]
    [SerializeField]
    private bool _isPassword = false;

    private string _text = string.Empty;
    public event Action<bool> delegateStatus;
    
    void Awake()
    {
        // Returning true from the down handler, unlike the list controller which returns false.
        touchableObject.SetDownEvent(delegate () {
            return true;
        });

        touchableObject.SetClickEvent(delegate () {
            active = true;
        });

        active = false;
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>The text.</value>
    public string text{
        get{
            return _text;
        }
        set{
            _text = value;

            // Password mode shows one '*' per character; the real text stays in _text.
            if(_isPassword)
            {
                textSprite.text = new string('*',value.Length);
            }
            else{
                textSprite.text = value;
            }

            // The placeholder is shown only while the field is not focused and empty.
            if(!active && value == string.Empty)
            {
                textSprite.text = defaultText;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is password.
    /// </summary>
    /// <value><c>true</c> if this instance is password; otherwise, <c>false</c>.</value>
    public bool isPassword{
        get{
            return _isPassword;
        }
        set{
            _isPassword = value;
            // Assigning the text to itself redraws it with the new password setting.
            text=text;
        }
    }

    /// <summary>
    /// Hold UI focus.
    /// </summary>
    private static UITextInput focusedTextInputInstance = null;

    /// <summary>
    /// Gets the focused instance.
    /// UITextInput has the focus.
    /// </summary>
    /// <value>The focused instance.</value>
    public static UITextInput focusedInstance
    {
        get{
            return focusedTextInputInstance;
        }
    }

    /// <summary>
    /// Gets the state of the textInput.
    /// </summary>
    /// <value>The state of the textInput.</value>
    public bool active
    {
        get{
            return _active;
        }
        set{
            _active = value;
            if(delegateStatus != null)
            {
                delegateStatus(value);
            }

            isCursoVisiable = value;

            if(value)
            {
                // Only one field holds focus; focusing this one turns off the one focused before
                // it.
                if(focusedTextInputInstance != null && focusedInstance != this)
                {
                    focusedTextInputInstance.active = false;
                }

                focusedTextInputInstance = this;
                text = _text;
                SetCursoTo(textSprite.text.Length);
                // Opening the keyboard with the current text lets Update compare the keyboard's
                // text against it later. A password field gets a secure keyboard without
                // autocorrection.
                _keyboard = TouchScreenKeyboard.Open(text,TouchScreenKeyboardType.Default,!_isPassword,false,_isPassword);
            }
            else
            {
                if(_text == string.Empty)
                {
                    textSprite.text = defaultText;
                }

                if(focusedTextInputInstance == this)
                    focusedTextInputInstance = null;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is curso visiable.
    /// </summary>
    /// <value><c>true</c> if this instance is curso visiable; otherwise, <c>false</c>.</value>
    public bool isCursoVisiable{
        get{
            if(curso == null)
                return false;
            return curso.gameObject.activeSelf;
        }
        
        set{
            if(curso == null)
                return;
            curso.gameObject.SetActive(value);

            // Stops any running blink before starting a new one, so only one blink runs at a time.
            // This also stops every other coroutine on this component.
            StopAllCoroutines();
            if(value)
            {
                StartCoroutine(_CursoAnimation());
            }
        }
    }

    void SetCursoTo(int position)
    {
        if(curso == null)
            return ;

        // The cursor's x is the text's left position plus the width of the first position
        // characters.
        float width = textSprite.transform.position.x + textSprite.CalculateWidth(0,position,0);

        curso.Position = new Vector2(width,transform.position.y);

        _cursoIndex = position;
    }
    

    [HideInInspector]
    [SerializeField]
    private int _cursoIndex=0;

    /// <summary>
    /// Moves the curso left.
    /// </summary>
    public void MoveCursoLeft()
    {
        if(_cursoIndex > 0)
        {
            _cursoIndex--;
            SetCursoTo(_cursoIndex);
        }
    }
    
    /// <summary>
    /// Moves the curso right.
    /// </summary>
    public void MoveCursoRight()
    {
        if(_cursoIndex < textSprite.text.Length)
        {
            _cursoIndex ++;
            SetCursoTo(_cursoIndex);
        }
    }

    void PlayInputSound()
    {
        if(audio != null)
        {
            audio.Play();
        }
    }

    /// <summary>
    /// curso animation coroutine.
    /// </summary>
    /// <returns>The curso animation.</returns>
    IEnumerator _CursoAnimation()
    {
        float alpha = 0 ;
        int direction = 1;
        float speed=2;
        while(true)
        {
            // Alpha goes back and forth between 0 and 1 at 2 units per second, so each fade takes
            // half a second.
            curso.meshWrapper.Color = new Color(1,1,1,alpha);
            alpha += speed * direction*Time.deltaTime;

            if(alpha > 1)
            {
                alpha = 1;
                direction=-direction;
            }
            else if(alpha<0)
            {
                alpha=0;
                direction=-direction;
            }
            yield return 0;
        }
    }

    // Update is called once per frame
    void Update () {
	    if(active)
        {
            if(textSprite == null)return;
            // Polled every frame because the on-screen keyboard raises no change event. Closing
            // the keyboard removes focus.
            if(_keyboard.text != text)
            {
                text=_keyboard.text;
                PlayInputSound();
            }

            if(!_keyboard.active)
            {
                active = false;
            }
        }
	}
}
