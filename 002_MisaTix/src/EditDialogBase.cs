/*
 * Base for a modal edit dialog. A caller opens it with Show, either blank to create a new object
 * or with an existing object to edit, and supplies a callback. Save, Cancel and Delete each pass
 * the subclass's GetResponseData result and an action to that callback, then hide the dialog.
 * mIsNew records which Show overload was used; it decides whether Save reports Create or Save, and
 * whether Delete does anything.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Unity.UI;

public abstract class EditDialogBase : MonoBehaviour
{
    public enum EditDialogAction
    {
        Create,
        Save,
        Cancel,
        Delete
    }

    public UIPanel dialogPanel;

    /// <summary>
    /// Set by the no-argument Show. It makes Save report Create instead of Save, and it blocks
    /// Delete.
    /// </summary>
    protected bool mIsNew;

    private Action<object, EditDialogAction> _responseCallback;

    protected abstract bool InputIsValid();

    protected abstract void InitializeDialog( object obj );

    protected abstract void InitializeDialog();

    protected abstract object GetResponseData();

    public void Show( Action<object, EditDialogAction> responseCallback ) {
        mIsNew = true;
        _responseCallback = responseCallback;
        InitializeDialog();
        ShowDialog();
    }

    public void Show( object obj, Action<object, EditDialogAction> responseCallback ) {
        mIsNew = false;
        _responseCallback = responseCallback;
        InitializeDialog( obj );
        ShowDialog();
    }

    public void Save() {
        // Invalid input leaves the dialog open, and the callback is not called.
        if ( InputIsValid() ) {
            var response = GetResponseData();
            _responseCallback( response, ( mIsNew ) ? EditDialogAction.Create : EditDialogAction.Save );
            CloseDialog();
        }
    }

    public void Cancel() {
        // Cancel skips InputIsValid, so the callback gets whatever the fields currently hold.
        var obj = GetResponseData();
        _responseCallback( obj, EditDialogAction.Cancel );
        CloseDialog();
    }

    public void Delete() {
        if ( !mIsNew ) {
            var obj = GetResponseData();
            _responseCallback( obj, EditDialogAction.Delete );
            CloseDialog();
        }
    }

    protected void ShowDialog() {
        NGUITools.SetActiveSelf( dialogPanel.gameObject, true );
        NGUITools.SetActiveSelf( gameObject, true );
    }

    protected void CloseDialog() {
        // The callback is dropped on close, so each Show must supply a fresh one.
        _responseCallback = null;
        NGUITools.SetActiveSelf( gameObject, false );
        NGUITools.SetActiveSelf( dialogPanel.gameObject, false );
    }
}
