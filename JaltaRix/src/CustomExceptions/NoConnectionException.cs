/*
 * Exception type with only a parameterless constructor, carrying no message or extra data.
 */
using System;

namespace JaltaRix.CustomExceptions {
    public class NoConnectionException : Exception {
        public NoConnectionException() {
        }
    }
}
