using System;
using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://via-donau.org/wlm-service/")]
public enum wlm_status_code_type {
    
    wlm_file_identified,
    
    no_match_in_location,
    
    no_actual_data,
    
    max_request_interval_exceeded,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public enum wlcHeaderVerdat {
    
    [System.Xml.Serialization.XmlEnumAttribute("12")]
    Item12,
    
    [System.Xml.Serialization.XmlEnumAttribute("31")]
    Item31,
    
    [System.Xml.Serialization.XmlEnumAttribute("32")]
    Item32,
    
    [System.Xml.Serialization.XmlEnumAttribute("33")]
    Item33,
    
    [System.Xml.Serialization.XmlEnumAttribute("34")]
    Item34,
    
    [System.Xml.Serialization.XmlEnumAttribute("35")]
    Item35,
    
    [System.Xml.Serialization.XmlEnumAttribute("36")]
    Item36,
    
    [System.Xml.Serialization.XmlEnumAttribute("37")]
    Item37,
    
    [System.Xml.Serialization.XmlEnumAttribute("38")]
    Item38,
    
    [System.Xml.Serialization.XmlEnumAttribute("39")]
    Item39,
    
    [System.Xml.Serialization.XmlEnumAttribute("40")]
    Item40,
    
    [System.Xml.Serialization.XmlEnumAttribute("41")]
    Item41,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public enum wlcHeaderUnitsHunits {
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    Item5,
    
    [System.Xml.Serialization.XmlEnumAttribute("6")]
    Item6,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public enum wlcHeaderUnitsWlunits {
    
    m,
    
    cm,
    
    ft,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public enum wlcHeaderReflev {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    Item5,
    
    [System.Xml.Serialization.XmlEnumAttribute("6")]
    Item6,
    
    [System.Xml.Serialization.XmlEnumAttribute("7")]
    Item7,
    
    [System.Xml.Serialization.XmlEnumAttribute("8")]
    Item8,
    
    [System.Xml.Serialization.XmlEnumAttribute("9")]
    Item9,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public enum wlcHeaderUnitsVelunits {
    
    [System.Xml.Serialization.XmlEnumAttribute("m/s")]
    ms,
    
    [System.Xml.Serialization.XmlEnumAttribute("km/h")]
    kmh,
    
    mph,
    
    knots,
    
    [System.Xml.Serialization.XmlEnumAttribute("ft/s")]
    fts,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://via-donau.org/wlm-service/", ConfigurationName="WlmServiceInterface")]
public interface WlmServiceInterface {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmInfoIn", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    wlmInfoResponse wlmInfo(wlmInfoRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmInfoIn", ReplyAction="*")]
    System.Threading.Tasks.Task<wlmInfoResponse> wlmInfoAsync(wlmInfoRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmByPositionIn", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    wlmByPositionResponse wlmByPosition(wlmByPositionRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmByPositionIn", ReplyAction="*")]
    System.Threading.Tasks.Task<wlmByPositionResponse> wlmByPositionAsync(wlmByPositionRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmBySectionIn", ReplyAction="*")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    wlmBySectionResponse wlmBySection(wlmBySectionRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://via-donau.org/wlm-service/:wlmBySectionIn", ReplyAction="*")]
    System.Threading.Tasks.Task<wlmBySectionResponse> wlmBySectionAsync(wlmBySectionRequest request);
}
