global using Message = UIMessage.MessageEntry;
global using Unnamed = UIMessage.MessageEntry;
global using ItemToolType = ToolType;
