/*
 * Exception that carries the Unity object that failed validation, so the log can point at it. A
 * chained inner ValidationException is read back with its type.
 */
using System;
using UnityEngine;


public class ValidationException : Exception
{
	public UnityEngine.Object sourceObject { get; private set; }
	
	public ValidationException innerValidationException {
		get {
			return (InnerException as ValidationException);
		}
	}
	public ValidationException(string pMessage, UnityEngine.Object pSourceObject, ValidationException pInnerException = null) : base(pMessage, pInnerException) {
		sourceObject = pSourceObject;
	}
}
