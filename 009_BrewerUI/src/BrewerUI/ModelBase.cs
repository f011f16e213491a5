/*
 * Abstract model base that records the runtime type name of each derived instance when it is
 * constructed.
 */
using System;
using MahApps.Metro.Controls;
namespace BrewerUI {
    public abstract class ModelBase {
        private String ModelName;
        public ModelBase() {
            ModelName = this.GetType().Name;
        }
    }
}
