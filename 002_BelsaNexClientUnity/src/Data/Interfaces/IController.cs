/*
 * Controllers attach to one data object, untyped or typed, and detach from it.
 */
using System;

namespace BelsaNex.ClientUnity.Data.Interfaces {
	public interface IController {
		void Attach(System.Object data);
		void Detach();
	}

	public interface IController<T> {
		void Attach(T data);
		void Detach();
	}
}
