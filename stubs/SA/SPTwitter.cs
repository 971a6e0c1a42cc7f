// Stand-in for Stan's Assets' SPTwitter and TWResult (plug-in not served by any registry): a plain sign-in that always succeeds and keeps each post, its text beside its image.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class TWResult {
	public bool IsSucceeded { get; private set; }

	public TWResult(bool succeeded) {
		IsSucceeded = succeeded;
	}
}

public class SPTwitter : Singleton<SPTwitter> {
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public List<(string message, Texture2D image)> posts = new List<(string message, Texture2D image)>();

	public bool IsAuthed { get; private set; }

	public void Init() {
		if (OnTwitterInitedAction != null) {
			OnTwitterInitedAction(new TWResult(true));
		}
	}

	public void AuthenticateUser() {
		IsAuthed = true;
		if (OnAuthCompleteAction != null) {
			OnAuthCompleteAction(new TWResult(true));
		}
	}

	public void Post(string message, Texture2D texture) {
		posts.Add((message, texture));
		if (OnPostingCompleteAction != null) {
			OnPostingCompleteAction(new TWResult(true));
		}
	}
}
