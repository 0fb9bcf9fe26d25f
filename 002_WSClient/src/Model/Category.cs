/*
 * Category record that pairs a long identifier with a name.
 */
using System;

namespace WSClient.Model {
    public class Category {
        public long Id { get; set; }
        public String Name { get; set; }

        public Category() {

        }
    }
}
